/*
 * A bot opponent that, on start, replaces its six equipment slots with a fixed set chosen by
 * Dificulty, then blocks on its own whenever its target begins a low attack. OnceBlock gates
 * blocking. While it is true, no new block starts, and CooldownOnceBlock clears it after 2 seconds
 * for a block, 0.75 seconds after damage, or 0.25 seconds after its own attack. A block starts
 * 0.25 seconds after it is detected. EndInitBlocking, which is called from outside, schedules
 * EndBlocking half a second later, and EndHitBlock clears every block flag at once.
 */
using UnityEngine;

public class PlayerBot : Bot {

    private bool OnceBlock;

	// Use this for initialization
	protected void Start ()
    {
        // Equipment is assigned before base.Start runs.
        SetEquipByDificult();

        base.Start();
	}

    protected override void ChangeColorDificulty()
    {
        return;
    }

    void SetEquipByDificult()
    {
        // Only Dificulty 1 and 2 change equipment, and any other value keeps the Elements as they
        // are. Both branches index slots 0 to 5, so Elements must hold at least six entries.
        if (Dificulty == 1)
        {
            for (int i = 0; i < 6; i++)
                Elements[i].SET = 2;

            // Each slot's numeric ID matches the leading number of its resource key.
            Elements[0].IDResources = "12_3";
            Elements[0].ID = 12;

            Elements[1].IDResources = "11_3";
            Elements[1].ID = 11;

            Elements[2].IDResources = "13_3";
            Elements[2].ID = 13;

            Elements[3].IDResources = "14_3";
            Elements[3].ID = 14;

            Elements[4].IDResources = "15_3";
            Elements[4].ID = 15;

            Elements[5].IDResources = "4_1";
            Elements[5].ID = 4;
        }
        else if (Dificulty == 2)
        {
            for (int i = 0; i < 6; i++)
                Elements[i].SET = 5;

            Elements[0].IDResources = "30_2";
            Elements[0].ID = 30;

            Elements[1].IDResources = "29_2";
            Elements[1].ID = 29;

            Elements[2].IDResources = "31_2";
            Elements[2].ID = 31;

            Elements[3].IDResources = "32_2";
            Elements[3].ID = 32;

            Elements[4].IDResources = "33_3";
            Elements[4].ID = 33;

            Elements[5].IDResources = "22_3";
            Elements[5].ID = 22;
        }
    }

    void Update()
    {
        base.Update();

        // A block is considered only with a target, while not stunned, while the target's animator
        // shows a low attack, and while this bot is not attacking itself.
        if (_target)
        {
            if (!_AS.getStun())
            {
                if (_target.GetComponent<Animator>().GetBool("isAttackingLow"))
                {
                    if (!GetComponent<Animator>().GetBool("isAttacking"))
                    {
                        if(OnceBlock == false)
                        {
                            OnceBlock = true;
                            // StopUpdate holds the bot at once, but the block itself begins 0.25
                            // seconds later. OnceBlock frees again after 2 seconds.
                            Invoke("InitBlocking", 0.25f);
                            Invoke("CooldownOnceBlock", 2f);
                            StopUpdate = true;
                        }
                    }
                }
            }
        }
    }

    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        base.DamageRecived(dmg, type, feedback, critic, fc);
        // After taking damage, blocking is suppressed for 0.75 seconds and any block state, or
        // block still to start, is cleared.
        OnceBlock = true;
        // A block that was scheduled but has not started yet is cancelled here.
        Invoke("CooldownOnceBlock", 0.75f);
        CancelInvoke("InitBlocking");
        EndHitBlock();
    }

    void CooldownOnceBlock()
    {
        OnceBlock = false;
    }

    void InitBlocking()
    {
        Stats._isBlocking = true;
        // Root motion is turned on for the block animation, and nothing shown here turns it off.
        GetComponent<Animator>().applyRootMotion = true;
        GetComponent<Animator>().SetBool("isInitBlocking", true);
    }

    public void EndInitBlocking()
    {
        GetComponent<Animator>().SetBool("isInitBlocking", false);
        // Blocking stays active for another 0.5 seconds before EndBlocking clears _isBlocking.
        Invoke("EndBlocking", 0.5f);
    }

    void EndBlocking()
    {
        Stats._isBlocking = false;
        GetComponent<Animator>().SetBool("EndBlocking", true);
    }

    /// <summary>
    /// After its own attack the bot drops any block and cannot start a new one for 0.25 seconds.
    /// </summary>
    public override void EndAttack()
    {
        base.EndAttack();
        EndHitBlock();
        OnceBlock = true;
        Invoke("CooldownOnceBlock", 0.25f);
    }

    public void ExecutePSAttack(string name)
    {
        CombatGameController.instance.PC.ExecuteParticleEnemy(name);
    }

    void EndBlock()
    {
        // Unlike EndHitBlock, this leaves Stats._isBlocking unchanged.
        StopUpdate = false;
        GetComponent<Animator>().SetBool("isInitBlocking", false);
        GetComponent<Animator>().SetBool("EndBlocking", false);
        GetComponent<Animator>().SetBool("isHitBlock", false);
    }

    public void EndHitBlock()
    {
        StopUpdate = false;
        Stats._isBlocking = false;
        GetComponent<Animator>().SetBool("isInitBlocking", false);
        GetComponent<Animator>().SetBool("EndBlocking", false);
        GetComponent<Animator>().SetBool("isHitBlock", false);        
    }
    

    public override void ActivateBoss()
    {
      return;
    }
}
