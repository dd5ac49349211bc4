/*
 * Holds a stat's id, name and description text.
 */
using System;
using UnityEngine;

[Serializable]
public class StatsDescription {
    public int id;
    public string name;
    public string description;
}
