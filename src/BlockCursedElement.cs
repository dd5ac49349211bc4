/*
 * Fills one UI row showing two floors of the cursed dungeon, each as a torch. SetDataBlock stores
 * the two floor ids and checkpoint flags and then draws the row. A torch is lit when the saved
 * maximum floor reaches its id; its start button stays visible only for reached checkpoints.
 * SetIsActual has to be called before SetDataBlock, because the highlight for the current floor is
 * read only while drawing. InitCursedDungeon stores the chosen floor and opens the potion popup.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BlockCursedElement : MonoBehaviour
{
    private int IDPart1;
    private int IDPart2;

    private bool isCheckpoint1;
    private bool isCheckpoint2;

    private int Actual;

    public GameObject Torch1;
    public GameObject Torch2;
    public GameObject StartHere1;
    public GameObject StartHere2;
    public Sprite TorchLight;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void SetDataBlock(int id1 ,int id2 , bool check1 , bool check2)
    {
        this.IDPart1 = id1;
        this.IDPart2 = id2;

        this.isCheckpoint1 = check1;
        this.isCheckpoint2 = check2;
        InitCursedBlock();
    }

    void InitCursedBlock()
    {
        // Each torch's child 0/0 holds the label, child 1 the flame image, and child 2 the
        // max-floor marker.
        Torch1.transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = IDPart1.ToString();
        // A floor that isn't a checkpoint loses both its start button and its flame image.
        if (!isCheckpoint1)
        {
            StartHere1.SetActive(false);
            Torch1.transform.GetChild(1).gameObject.SetActive(false);
        }

        // With a max floor of 5, floor 3 gets the lit sprite, while floor 7 has its start button
        // hidden.
        if (DataManager.instance._CursedInfo._MaxFloor >= IDPart1)
        {
            Torch1.transform.GetChild(1).GetComponent<Image>().sprite = TorchLight;
        }

        else
        StartHere1.SetActive(false);

        // Actual starts at 0, so without SetIsActual no button gets the alternate sprite.
        if (Actual == IDPart1)
        {
            StartHere1.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[0];
        }

        // Only the floor equal to the maximum reached shows the marker.
        if (DataManager.instance._CursedInfo._MaxFloor == IDPart1)
        {
            Torch1.transform.GetChild(2).gameObject.SetActive(true);
        }



        Torch2.transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = IDPart2.ToString();
        if (!isCheckpoint2)
        {
            StartHere2.SetActive(false);
            Torch2.transform.GetChild(1).gameObject.SetActive(false);
        }


        if (DataManager.instance._CursedInfo._MaxFloor >= IDPart2)
        {
            Torch2.transform.GetChild(1).GetComponent<Image>().sprite = TorchLight;
        }

        else
        StartHere2.SetActive(false);

        if (Actual == IDPart2)
        {
            StartHere2.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[0];
        }

        if (DataManager.instance._CursedInfo._MaxFloor == IDPart2)
        {
            Torch2.transform.GetChild(2).gameObject.SetActive(true);
        }
    }

    public void InitCursedDungeon(int type)
    {
        // Type 0 starts from the first floor; any other value starts from the second.
        if (type == 0)
        {
            DataManager.instance.FloorTempInit = IDPart1;
            PermanentCanvasController.instance.OpenPopUpPotionsCursed();
        }
        else
        {
            DataManager.instance.FloorTempInit = IDPart2;
            PermanentCanvasController.instance.OpenPopUpPotionsCursed();
        }        
    }

    public void SetIsActual(int id)
    {
        Actual = id;
    }
}
