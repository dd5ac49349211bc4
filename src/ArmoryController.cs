/*
 * Equips the avatar referenced by EC from the six element slots held in AppController. Start picks
 * the path: once onboarding has left its default state, the saved slots are equipped; otherwise a
 * fixed onboarding set is written into the slots first. Slots 0 to 4 are armour pieces, and each
 * one is equipped and then given its material. Slot 5 is left to the weapon step. If equipping the
 * saved slots throws, a fallback set replaces them and is equipped instead. InitBots dresses the
 * first enemy found in the scene the same way.
 */
using UnityEngine;

public class ArmoryController : MonoBehaviour
{
	public EquipController	EC;
    /// <summary>
    /// While the fallback set is written, this holds the same array reference that AppController
    /// exposes.
    /// </summary>
    private Element[] Elements = new Element[6];
	// Use this for initialization

	void Awake(){
	}

	void Start () {
        if (OnboardingController.instance.OBState != default(OnBoardingState))
        {
            Equipment();

        }
        else
        {
        InitOnboardingSensei();
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Writes the onboarding set. All six slots get SET 5 and are marked equipped before their
    /// resource and object ids are filled in, so the equip loop picks up every one of them.
    /// </summary>
    void InitOnboardingSensei()
    {
        for (int i = 0; i < 6; i++)
        {
            AppController.instance._Elements[i].SET = 5;
            AppController.instance._Elements[i]._Equipped = true;
        }
        //Armour
        AppController.instance._Elements[0].IDResources = "30_2";
        AppController.instance._Elements[0].IDObject = 30;
        AppController.instance._Elements[1].IDResources = "29_2";
        AppController.instance._Elements[1].IDObject = 29;
        AppController.instance._Elements[2].IDResources = "31_2";
        AppController.instance._Elements[2].IDObject = 31;
        AppController.instance._Elements[3].IDResources = "32_2";
        AppController.instance._Elements[3].IDObject = 32;
        AppController.instance._Elements[4].IDResources = "33_2";
        AppController.instance._Elements[4].IDObject = 33;
        AppController.instance._Elements[5].IDResources = "22_3";
        AppController.instance._Elements[5].IDObject = 22;

        EquipmentOnboarding();
    }

    /// <summary>
    /// Has the same shape as the onboarding set, but with SET 0. It is used by the catch in
    /// Equipment.
    /// </summary>
    void InitCatchEquipment()
    {
        for (int i = 0; i < 6; i++)
        {
            AppController.instance._Elements[i].SET = 0;
            AppController.instance._Elements[i]._Equipped = true;
        }
        //Armour
        AppController.instance._Elements[0].IDResources = "1_100";
        AppController.instance._Elements[0].IDObject = 1;
        AppController.instance._Elements[1].IDResources = "137_100";
        AppController.instance._Elements[1].IDObject = 137;
        AppController.instance._Elements[2].IDResources = "2_100";
        AppController.instance._Elements[2].IDObject = 2;
        AppController.instance._Elements[3].IDResources = "3_100";
        AppController.instance._Elements[3].IDObject = 3;
        AppController.instance._Elements[4].IDResources = "138_100";
        AppController.instance._Elements[4].IDObject = 138;
        AppController.instance._Elements[5].IDResources = "4_1";
        AppController.instance._Elements[5].IDObject = 4;

        EquipmentOnboarding();
    }
	
	public void Equipment(){
        try
        {
            // Only slots 0 to 4 pass through this loop, and unequipped slots are skipped. Slot 5
            // is handled by EquipWeapon.
            for (int i = 0; i < 5; i++)
            {
                if (AppController.instance._Elements[i]._Equipped == true)
                {
                    // The equip slot comes from the element's own GetTypeID rather than from the
                    // loop index; for example, a Breastplate reports 0.
                    EC.EquipElement(AppController.instance._Elements[i].GetTypeID(),AppController.instance._Elements[i].IDObject, AppController.instance._Elements[i].SET);
                    EC.ChangeMaterialArmour(i, AppController.instance._Elements[i].GetElementType(), AppController.instance._Elements[i].IDResources, AppController.instance._Elements[i].SET);
                }
            }
            EC.EquipWeapon();            
        }
        catch
        {
            // Any exception in the loop lands here. Elements then points at the array
            // AppController holds, so the fallback values are written into that array before it is
            // assigned back.
            Elements = AppController.instance._Elements;
            InitCatchEquipment();
            AppController.instance._Elements = Elements;
        }
	}

    public void EquipmentOnboarding()
    {
        for (int i = 0; i < 5; i++)
        {
            if (AppController.instance._Elements[i]._Equipped == true)
            {
                // Unlike Equipment, this loop uses the index itself as the type id and its
                // EquipType name as the element type, so slot order must follow EquipType order.
                EC.EquipElement(i, AppController.instance._Elements[i].IDObject, AppController.instance._Elements[i].SET);
                EC.ChangeMaterialArmour(i, ((EquipType)(i)).ToString(), AppController.instance._Elements[i].IDResources, AppController.instance._Elements[i].SET);
            }
        }
        EC.EquipWeapon();
    }

	public void InitBots(){

		// Only the first object tagged Enemy is dressed. If there is none, nothing changes.
		GameObject Bot = GameObject.FindGameObjectWithTag ("Enemy");
		if (Bot != null) {
			// Points EC at the bot's avatar, weapon, sheath and hair before the bot-specific equip
			// calls run.
			EC.avatar = Bot.GetComponent<Bot> ().avatar;

			EC.Weapon = Bot.GetComponent<Bot> ().Weapon;
			EC.Sheath = Bot.GetComponent<Bot> ().Sheath;
			EC.Hair = Bot.GetComponent<Bot> ().Hair;


			for (int i = 0; i < 5; i++) {
				if (Bot.GetComponent<Bot> ().Elements [i]._Equipped == true) {
					EC.EquipElementBot (i, Bot.GetComponent<Bot> ().Elements [i].IDObject, Bot.GetComponent<Bot> ().Elements [i].SET);
					EC.ChangeMaterialArmourBot (i, ((EquipType)(i)).ToString (), Bot.GetComponent<Bot> ().Elements [i].IDResources, Bot.GetComponent<Bot> ().Elements [i].SET);
				}
			}

            // The bot's weapon is chosen by the resource id of its slot 5.
            EC.EquipWeaponBot(Bot.GetComponent<Bot>().Elements[5].IDResources);
		}
	}



}
