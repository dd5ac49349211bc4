/*
 * Holds one tutorial funnel entry with its order, name and checkpoint flag.
 */
using System;

[Serializable]
public class TutorialFunnelModel {
    public int id;
    public int order;
    public string name;
    public bool is_checkpoint;
}
