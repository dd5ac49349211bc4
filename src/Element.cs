using System;

[Serializable]
public class Element : Stats
{
    public virtual float getMoneyMultiplier() { return 1f; }
    public virtual string GetElementType() { return ""; }
    public virtual int GetTypeID() { return 0; }
}
