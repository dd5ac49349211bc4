using UnityEngine;

/// <summary>
/// Dresses a 3D avatar: each armour slot (0-4, EquipType order) wears a piece, a child of the
/// avatar loaded from Resources "Equipment/&lt;Type&gt;/Set&lt;set&gt;/&lt;id&gt;" and named
/// "&lt;Type&gt;_&lt;id&gt;", whose material comes from "Materials/&lt;Type&gt;/Set&lt;set&gt;/&lt;id&gt;".
/// The weapon is a child of Weapon (and its sheath of Sheath) named by its resource id. The Bot
/// variants dress the avatar ArmoryController.InitBots points this at, kept apart so the bot's
/// pieces can be cleared on their own.
/// </summary>
public class EquipController : MonoBehaviour
{
    [Header("Avatar")]
    public GameObject avatar;
    public GameObject Weapon;
    public GameObject Sheath;
    public GameObject Hair;

    [Header("Worn")]
    public GameObject[] Pieces = new GameObject[5];
    public GameObject[] BotPieces = new GameObject[5];
    /// <summary>The material id each slot wears (the avatar's, the bot's), "" when none.</summary>
    public string[] Materials = new string[5];
    public string[] BotMaterials = new string[5];
    public string WeaponID = "";
    /// <summary>Where the avatar is shown (e.g. "Preview"), as InitEquip was told.</summary>
    public string Context = "";

    /// <summary>Starts dressing the avatar for a context: the avatar, its hair and sheath are shown.</summary>
    public void InitEquip(string context)
    {
        Context = context;
        avatar.SetActive(true);
        Hair.SetActive(true);
        Sheath.SetActive(true);
    }

    public void EquipElement(int slot, double id, int set)
    {
        Pieces[slot] = PutOn(Pieces[slot], slot, id, set);
    }

    public void EquipElementBot(int slot, double id, int set)
    {
        BotPieces[slot] = PutOn(BotPieces[slot], slot, id, set);
    }

    public void ChangeMaterialArmour(int slot, string type, string id, int set)
    {
        Paint(Pieces[slot], Materials, slot, type, id, set);
    }

    public void ChangeMaterialArmourBot(int slot, string type, string id, int set)
    {
        Paint(BotPieces[slot], BotMaterials, slot, type, id, set);
    }

    /// <summary>Arms the avatar with the player's weapon (AppController._Elements slot 5).</summary>
    public void EquipWeapon()
    {
        EquipWeaponBot(AppController.instance._Elements[5].IDResources);
    }

    /// <summary>Arms the avatar with the weapon of that resource id (e.g. "22_3").</summary>
    public void EquipWeaponBot(string id)
    {
        ClearWeapon();
        WeaponID = id;
        Weapon.SetActive(true);
        new GameObject(id).transform.SetParent(Weapon.transform, false);
        new GameObject(id).transform.SetParent(Sheath.transform, false);
    }

    public void ClearAllElements()
    {
        for (int i = 0; i < Pieces.Length; i++)
        {
            TakeOff(Pieces, Materials, i);
            TakeOff(BotPieces, BotMaterials, i);
        }
        ClearWeapon();
    }

    public void ClearAllElementsBots()
    {
        for (int i = 0; i < BotPieces.Length; i++)
        {
            TakeOff(BotPieces, BotMaterials, i);
        }
        ClearWeapon();
    }

    GameObject PutOn(GameObject worn, int slot, double id, int set)
    {
        if (worn != null) Destroy(worn);
        string type = ((EquipType)slot).ToString();
        GameObject piece = (GameObject)Instantiate(Resources.Load("Equipment/" + type + "/Set" + set + "/" + id, typeof(GameObject)));
        piece.name = type + "_" + id;
        piece.transform.SetParent(avatar.transform, false);
        piece.SetActive(true);
        return piece;
    }

    void Paint(GameObject piece, string[] record, int slot, string type, string id, int set)
    {
        Renderer renderer = piece.GetComponent<Renderer>();
        if (renderer == null) renderer = piece.AddComponent<SkinnedMeshRenderer>();
        renderer.material = Resources.Load<Material>("Materials/" + type + "/Set" + set + "/" + id);
        record[slot] = id;
    }

    void TakeOff(GameObject[] worn, string[] record, int slot)
    {
        if (worn[slot] != null) Destroy(worn[slot]);
        worn[slot] = null;
        record[slot] = "";
    }

    void ClearWeapon()
    {
        foreach (Transform child in Weapon.transform) Destroy(child.gameObject);
        foreach (Transform child in Sheath.transform) Destroy(child.gameObject);
        WeaponID = "";
    }
}
