/*
 * A tappable dungeon chest. A tap plays sounds and effects and starts the opening animation. One
 * second later loot is dropped according to ChestType, and five seconds after that the chest
 * destroys itself. Start turns camera input off. During the dungeon-navigation onboarding step,
 * the chest drives the tap tutorial and, once opened, requests the katana from the server.
 */
using UnityEngine;

public class Chest : MonoBehaviour
{
	/// <summary>
	/// Set on the first tap so that later taps do nothing.
	/// </summary>
	protected bool Activate;

	public ChestType _ChestType;

	public Chest ()
	{
	}

	public void Start()
	{
		DungeonController.instance.camera.DeactiveInput ();
		if (OnboardingController.instance.OBState == OnBoardingState.NavigationDungeon)
        {
            CombatGameController.instance.ActivateTapTutorial(7);
        }
        

	}

	private void Update ()
	{
		
	}
    void OnMouseDown()
    {
        ActivateChest();

    }

	public void DropElements ()
	{
		// A ChestType that matches none of these branches drops nothing, but the chest is still
		// destroyed.
		if (_ChestType == ChestType.POTION)
		{
            DungeonCombatController.instance._CC.DropElements(transform.position, DropElementType.COINS_AND_POTION);
        }
        else if (_ChestType == ChestType.ITEM)
		{
			DungeonCombatController.instance._CC.DropElements (transform.position, DropElementType.EQUIPMENTCHEST);
        }
        else if (_ChestType == ChestType.ESSENCE)
        {

            DungeonCombatController.instance._CC.DropElements(transform.position, DropElementType.ESSENCEONLY);
        }
        else
        if (_ChestType == default(ChestType))
        {
            DungeonCombatController.instance._CC.DropElements(this.transform.position, DropElementType.COINSONLY);
        }
		// Calls this class's Destroy by name, which removes the whole GameObject 5 seconds later.
		Invoke ("Destroy", 5);
        if (OnboardingController.instance.OBState == OnBoardingState.NavigationDungeon)
        {
            CombatGameController.instance.ResetAllTabs();
            OnboardingController.instance.AdviceText.SetActive(false);
            ServerController.instance.GetKatana();
        }

    }
	protected virtual void ActivateChest ()
	{
		if (!this.Activate)
		{
            FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.DungeonChestTap);
            FmodDungeonController.instance.PlayDungeonChest();
            FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.DungeonChestOpen);
            CombatGameController.instance._UICController.ExecuteParticleCanvas("TapChest");
            AppController.instance.ActivateShake(0.25f, 0.075f, 0.5f);
			this.Activate = true;
            CombatGameController.instance.UIDectector.EnableInputFunction(false);
			GetComponent<Animator> ().SetBool ("Open", true);

			
			// DropElements runs 1 second after the tap. With the 5-second destroy, the chest is
			// gone about 6 seconds after the tap.
			Invoke ("DropElements", 1);
		}
	}
	public void StopAnimation()
	{
		Animator anim = GetComponent<Animator> ();
		// Freezes the Animator on its current frame by setting its speed to 0 rather than
		// disabling it.
		anim.speed = 0;
	}
	void AddMoney()
	{
		DungeonCombatController.instance.AddMoney ();
	}

	protected void Destroy ()
	{
		GameObject.Destroy (this.gameObject);
	}
}
