/*
 * Holds one daily quest with its level gate, progress counters, rewards, and completion and
 * reclaim flags.
 */
using System;

[Serializable]
public class DailyQuestModel 
{
    public int id;
    public int min_level;
    public string name;
    public string description;
    public int min_progress_counter;
    public double reward_magatamas;
    public double reward_experience;
    public bool is_completed;
    public bool is_reclaimed;
    public int progress_counter;
}
