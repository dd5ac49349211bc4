/*
 * Holds one daily subscription with its daily gem amount and flags for whether it was bought and
 * whether it was reclaimed today.
 */
using System;
using UnityEngine;

[Serializable]
public class DailySubscriptionModel 
{
    public int id;
    public string name;
    public string description;
    public double daily_gems_quantity;
    public bool is_buyed;
    public bool is_reclaimed_today;
}
