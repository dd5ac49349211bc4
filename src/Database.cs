using UnityEngine;

/// <summary>
/// Persistent singleton holding the dungeon data: the chapter map, the dungeon about to be
/// entered, and the dungeon the scene plays, with the enemies of its floors.
/// </summary>
public class Database : MonoBehaviour
{
    public static Database instance;

    public ChapterListModel chapterListModel;
    public DungeonListRowModel dungeonModelTemp;
    public DungeonModel dungeonModel;
    public int TotalDeaths;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>The model of an enemy of the floor being played, by its asset name; bosses and others are told apart.</summary>
    public EnemyModel GetEnemyModel(string name, bool isBoss)
    {
        if (dungeonModel == null || dungeonModel.floor_list.Count == 0)
        {
            return null;
        }
        int floor = Mathf.Clamp(AppController.instance._DInf._Floor, 0, dungeonModel.floor_list.Count - 1);
        EnemyModel found = null;
        foreach (EnemyModel enemy in dungeonModel.floor_list[floor].enemies)
        {
            if (enemy.asset_name == name || enemy.name == name)
            {
                if (enemy.is_boss == isBoss)
                {
                    return enemy;
                }
                found = found ?? enemy;
            }
        }
        return found;
    }

    /// <summary>Rebuilds the player's equipped pieces (AppController._Elements) and level from the login model.</summary>
    public void FillDataPlayer()
    {
        LoginModel login = DataManager.instance.loginModel;
        if (login == null)
        {
            return;
        }
        Element[] elements = new Element[6];
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i] = new Element();
        }
        foreach (EquipmentEquippedModel equipped in login.equipment_equipped)
        {
            EquipmentModel piece = login.inventory_equipment.Find(e => e.equipment_id == equipped.id_equipment);
            if (piece == null)
            {
                continue;
            }
            int slot = DataManager.instance.GetIDTypeEquipmentLocal(piece.equipment_type_id);
            if (slot >= 0 && slot < elements.Length)
            {
                elements[slot] = Element.FromEquipment(piece);
                elements[slot]._Equipped = true;
            }
        }
        AppController.instance._Elements = elements;
        DataManager.instance.SetLevel(login.level, login.total_experience_earned);
    }

    /// <summary>Counts a death in a dungeon; the count is kept on this device.</summary>
    public void AddTotalDeaths()
    {
        TotalDeaths = PlayerPrefs.GetInt("total_deaths") + 1;
        PlayerPrefs.SetInt("total_deaths", TotalDeaths);
    }

    /// <summary>Keeps the potions in the quick-use slots on this device, so the next dungeon starts with them.</summary>
    public void SaveConfigurationInventory()
    {
        EquipableObject[] active = AppController.instance.GetInventoryActive();
        string saved = "";
        foreach (EquipableObject item in active)
        {
            saved += item._position + ":" + item.IDType + ";";
        }
        PlayerPrefs.SetString("inventory_configuration", saved);
        PlayerPrefs.Save();
    }
}
