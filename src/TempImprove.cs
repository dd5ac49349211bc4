/// <summary>The arguments of an Improve that ServerController keeps for its retries.</summary>
public class TempImprove
{
    public double id_equipment;
    public int level_desired;
    public double current_experience_desired;
}
