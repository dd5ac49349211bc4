/*
 * Room without fixed content. Spawning its element either spawns a bomb enemy, or marks the room
 * clean and shows the next sprites and the minimap after 1.25 s.
 */
using UnityEngine;

public class EmptyRoom : DungeonRoom
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void SpawnElement()
    {
        OnboardingController.instance.CheckSwipeNavigation();
        if (DungeonController.instance != null)
            DungeonController.instance.ShowMiniMap(false);

        // A roll below 50 spawns a bomb. Forcing 75 skips the bomb during navigation onboarding or
        // BGW, for dungeon ids up to 12, and for ids 13 to 24 once a bomb has spawned; above 24
        // the chance is about even.
        float _rand = Random.Range(0f, 100f);
        if(OnboardingController.instance.OBState == OnBoardingState.NavigationDungeon ||
            OnboardingController.instance.BGW)
        {
            _rand = 75f;
        }
        if (Database.instance.dungeonModel.id <= 12)
            _rand = 75f;
        else
        if (Database.instance.dungeonModel.id <= 24)
             if(CombatGameController.instance.BombSpawned)
                _rand = 75f;

        if (_rand < 50f)
        {
            CombatGameController.instance.BombSpawned = true;
            DungeonCombatController.instance.SpawnBomb("Enemies/Bambomb");
        }
        else
        {
            Clean = true;
            Invoke("CooldownInstantiate", 1.25f);
        }
    }

    void CooldownInstantiate()
    {
        if(DungeonController.instance != null)
        {
                DungeonController.instance.ChangeNextSprites();
                DungeonController.instance.ShowMiniMap(true);
            
        }
    }


    public override bool isPassed()
    {
        return this.Passed;
    }

}
