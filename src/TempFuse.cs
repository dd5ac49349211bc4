/// <summary>The arguments of a Fuse that ServerController keeps for its retries.</summary>
public class TempFuse
{
    public double id_equipment_to_fuse;
    public double id_equipment_to_sacrifice_1;
    public double id_equipment_to_sacrifice_2;
}
