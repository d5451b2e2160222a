/*
 * Enums for menu flow: how focus returns to the menu, which screen or tutorial is shown, the skin
 * in use, and the four level themes.
 */
namespace DorneBex
{
    public enum ReturnToMenuStates
    {
        FocusLast,
        FocusCurrent,
        MoveNext,
        FocusPrevPost,
        FocusNextPost
    }

    /// <summary>
    /// Values are implicit and set by position, so inserting a member shifts every later number;
    /// NONE sits mid-list, and later tutorials such as BeeTutorial2 come after Social.
    /// </summary>
    public enum MenuType
    {
        Quit,
        Options,
        Level,
        Stats,
        BackToMenu,
        GameOver,
        Victory,
        Loading,
        NONE,
        JumpTutorial,
        HoneyTutorial,
        BeeTutorial,
        BeeHitTutorial,
        BullHeadTutorial,
        MushroomTutorial,
        GeleeRoyalTutorial,
        BeeSmokerTutorial,
        BeeHatTutorial,
        HoleTutorial,
        Credits,
        Social,
        LevelLogged,
        BeeTutorial2,
        UnlockNextTheme,
        BeeHitTutorial2,
        UnderConstruction,
        FBNotSupportedYet,
        MagnetTutorial,
        HornetTutorial,
        PurchaseSuccess,
        PurchaseFailed
    }

    public enum SkinningType
    {
        Default,
        Christmas
    }

    public enum ThemeType
    {
        FunkyField,
        FreakyForest,
        MadMountains,
        WinterlyValley
    }
}
