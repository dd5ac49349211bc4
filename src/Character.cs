using UnityEngine;

public class Character : MonoBehaviour
{
    public virtual void EndAttack() { }
    protected virtual void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc) { }
    protected virtual void DamageBlocked(float dmg, bool critic, int type, bool fc) { }
    public virtual bool CheckAttackRecived(float dmg, int type, bool feedback, bool critic, bool fc) { return false; }
    public virtual void ApplyDmg() { }
    public virtual void ApplyDmgPenetration() { }
    public virtual void ApplyDodge() { }
    protected virtual void SetAttack(bool state) { }
    public virtual void CheckDeath() { }
    protected virtual void CheckDeathKissDragon() { }
    public virtual void ResetBoolAttacks() { }
    public virtual void RestartActions() { }
    public virtual void PlaySFX(int sfxType) { }
    public virtual void SpikeDmg(float dmg) { }
    public virtual void SpikeDmg(float dmg, bool critic) { }
}
