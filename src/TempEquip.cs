/// <summary>The arguments of an Equip that ServerController keeps for its retries.</summary>
public class TempEquip
{
    public double id_equipment;
    public int id_equipment_type;
}
