/// <summary>
/// The tutorial stage. A first start is the sensei tutorial's state, so None, NotStarted, SenseiCombat and
/// Dungeon are one value: the state nothing has moved on from.
/// </summary>
public enum OnBoardingState
{
    None = 0,
    SenseiCombat = None,
    NotStarted = None,
    Dungeon = None,
    Register,
    NavigationDungeon,
    ItemCollect,
    EquipmentTutorial,
    CampaignTutorial,
    MagatamaChestTutorial,
    TutorialPotion,
    ImproveTutorial,
    OmamorisTutorial,
    FuseTutorial,
    LoopDungeon,
    CursedDungeon
}
