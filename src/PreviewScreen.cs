/*
 * Shows an act's equipment set on a preview model, which the player can rotate by dragging and
 * switch among five colour variants. InitPreviewScreen reads the act's equipment list into
 * Elements and SET, then ShowEquipment equips the model through EquipController. ChangeColor
 * afterwards only swaps materials and the weapon through ChangeColorModel. The weapon's variant
 * comes from FullCounterType rather than directly from the colour id. Close and CloseFromlobby
 * both clear the model and hide the preview; they differ in whether the lobby and act screens come
 * back.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;


/// <summary>
/// One entry per equipment set. Type holds, for each colour id starting at 1, the number appended
/// to the weapon id.
/// </summary>
[System.Serializable]
public class FCList
{
    public List<int> Type;
    FCList()
    {
        Type = new System.Collections.Generic.List<int>();

    }

}
public class PreviewScreen : MonoBehaviour
{
    public EquipController EC;
    /// <summary>
    /// Base equipment id for each local equipment type 0 to 5; slot 5 is the weapon.
    /// </summary>
    private int[] Elements = new int[6];
    private int ActID;
    private int ColorID;
    /// <summary>
    /// Holds equipment_set_id minus 1. FullCounterType is indexed with SET - 1, so set id 3 reads
    /// FullCounterType[1].
    /// </summary>
    private int SET;
    public TextMeshProUGUI Title;
    public TextMeshProUGUI Description;
    [Header("Game Objects")]
    public GameObject PreviewCanvas;
    public GameObject Lobby;
    public GameObject ActScreen;
    public List<FCList> FullCounterType = new List<FCList>();
    Vector2 _oldPos;
    bool CanRotate;
    bool Rotating;
    float speedR;
    bool SignR;
    public Transform OriginalPosition;
    public GameObject[] SelectImages;
    public GameObject[] ImagesColors;
    void Start()
    {

    }
    void Update()
    {
        // Only the first touch is read.
        if (Input.touchCount > 0)
        {
            Touch t = Input.touches[0];

            switch (t.phase)
            {
                case TouchPhase.Began:
                    _oldPos = new Vector2(t.position.x, t.position.y);
                    // Rotation is stopped 1 s after the touch begins, but a later Moved event
                    // turns it back on.
                    Invoke("CooldownRotating", 1f);
                    break;
                case TouchPhase.Moved:
                    // _oldPos is not updated while moving, so speed grows with the total
                    // horizontal drag: 200 pixels gives 150 degrees per second. Mathf.Sign returns
                    // 1 for zero, so a vertical-only move counts as rightward at speed 0.
                    float distanceMovement = Mathf.Abs(t.position.x - _oldPos.x);
                    float moveSign = Mathf.Sign(t.position.x - _oldPos.x);

                    if (moveSign > 0)
                    {
                        Rotating = true;
                        speedR = distanceMovement * 0.75f;
                        SignR = true;
                    }
                    else if (moveSign < 0)
                    {
                        Rotating = true;
                        speedR = distanceMovement * 0.75f;
                        SignR = false;
                    }
                    break;
                case TouchPhase.Ended:
                    Rotating = false;
                    break;
            }
        }
        if (Rotating)
        {
            if (SignR)
            {
                PreviewCanvas.transform.transform.GetChild(0).transform.Rotate(Vector3.down * Time.deltaTime * speedR);
            }
            else
            {
                PreviewCanvas.transform.transform.GetChild(0).transform.Rotate(Vector3.up * Time.deltaTime * speedR);
            }
        }
    }

    void CooldownRotating()
    {
        Rotating = false;
    }
    public void ChangeColor(int id)
    {
        // Reselecting the current colour does nothing.
        if (ColorID != id)
        {
            SetColorSelected(id);
            ColorID = id;
            ChangeColorModel();
        }
    }
    public void InitPreviewScreen(int act)
    {
        PreviewCanvas.SetActive(true);
        Lobby.SetActive(false);
        ActScreen.SetActive(false);
        PreviewCanvas.transform.GetChild(0).transform.position = OriginalPosition.position;

        // act is 1-based. The equipment list must be non-empty, since its first entry supplies
        // SET, the title and the description.
        ActID = act - 1;
        for (int i = 0; i < DataManager.instance.getActListModel.act_list[ActID].equipment_base_list.Count; i++)
        {
            int TypeEquip = DataManager.instance.GetIDTypeEquipmentLocal(DataManager.instance.getActListModel.act_list[ActID].equipment_base_list[i].equipment_type_id);
            Elements[TypeEquip] = DataManager.instance.getActListModel.act_list[ActID].equipment_base_list[i].equipment_base_id;
        }
        SET = DataManager.instance.getActListModel.act_list[ActID].equipment_base_list[0].equipment_set_id - 1;
        ColorID = 1;
        ShowEquipment();
        SetColorSelected(1);
        Title.text = DataManager.instance.getActListModel.act_list[ActID].equipment_base_list[0].equipment_set_name;
        Description.text = DataManager.instance.getActListModel.act_list[ActID].equipment_base_list[0].equipment_set_description;
    }
    void ShowEquipment()
    {
        EC.ClearAllElements();
        EC.InitEquip("Preview");
        for (int n = 0; n < 6; n++)
        {
            // Armour material ids join the base id and the colour, so base 40 with colour 3 gives
            // 40_3.
            string id = Elements[n].ToString() + "_" + ColorID.ToString();
            if (n == 5)
            {
                // The weapon id uses the FullCounterType value for this set and colour instead of
                // the colour itself, and the weapon is equipped through EquipWeaponBot rather than
                // EquipElement.
                id = Elements[n].ToString() + "_" + FullCounterType[SET - 1].Type[ColorID - 1].ToString();
                EC.EquipWeaponBot(id);
            }
            else
            {
                EC.EquipElement(n, Elements[n], SET);
                EC.ChangeMaterialArmour(n, ((EquipType)n).ToString(), id, SET);
            }

        }
    }
    void ChangeColorModel()
    {
        for (int n = 0; n < 6; n++)
        {
            string id = Elements[n].ToString() + "_" + ColorID.ToString();
            if (n == 5)
            {
                id = Elements[n].ToString() + "_" + FullCounterType[SET - 1].Type[ColorID - 1].ToString();
                EC.EquipWeaponBot(id);
            }
            else
            {
                EC.ChangeMaterialArmour(n, ((EquipType)n).ToString(), id, SET);
            }

        }
    }
    public void Close()
    {
        EC.ClearAllElements();
        PreviewCanvas.SetActive(false);
        Lobby.SetActive(true);
        ActScreen.SetActive(true);
        gameObject.SetActive(false);
    }
    public void CloseFromlobby()
    {
        EC.ClearAllElements();
        PreviewCanvas.SetActive(false);
        Lobby.SetActive(false);
        ActScreen.SetActive(false);
        gameObject.SetActive(false);
    }

    void SetColorSelected(int id)
    {
        // Colour ids 1 to 5 map to the five slots. The chosen slot scales to 1.25 over 0.5 s with
        // DOTween, and the others return to 1 over 0.25 s.
        int i = id - 1;
        for (int j = 0; j < 5; j++)
        {
            if (j == i)
            {
                ImagesColors[j].GetComponent<RectTransform>().DOScale(1.25f, 0.5f);
                SelectImages[j].SetActive(true);
            }
            else
            {
                ImagesColors[j].GetComponent<RectTransform>().DOScale(1f, 0.25f);
                SelectImages[j].SetActive(false);
            }
        }
    }
}
