/// <summary>The server action that ServerController is sending, so that an error's ReSend knows what to send again.</summary>
public enum ErrorType
{
    Dungeon, Equip, Fuse, Improve, DungeonFinished, ChapterList, Login, PreviewFuse, PreviewImprove, Breakdown,
    GetOldMan, GetOldWoman, BuyEssence, BuyEquipment, BuyPotion, AutoResolve, GetChest, GetDropChest, AddGem,
    Compare, EngraveGem, GetCursedDungeon, FinishFloorDungeon, ReclaimCursed, GetGemDungeon, ReclaimDaily,
    ReclaimEnergy, ReclaimSubscription, BuyResurrect, BuyMagatama, BuySubscription, GetPermanentQuest,
    ReclaimPermanentQuest, ReclaimAllDailys, ReclaimAllPermanent, ActList, BuyEnergy, BuyMons, ReclaimCampaign,
    ResetAttempts, BuyOmamori, ChangeUsername, RedeemCode, GetKatana, EquipTutorial, CompleteTutorial,
    BuyEquipmentTutorial, LinkWithFacebook, LinkWithGPS
}
