/// <summary>How far PressHereController's potion-shop tutorial has gone.</summary>
public enum TutorialPotionShopState
{
    TutorialPotion0, TutorialPotion1, TutorialPotion2, TutorialPotion3
}
