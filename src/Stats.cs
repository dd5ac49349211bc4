using System;

[Serializable]
public class Stats
{
}
