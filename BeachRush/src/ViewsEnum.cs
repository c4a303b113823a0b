/*
 * Screens by number; 7 is skipped, so values are not contiguous.
 */
namespace BeachRush
{
    public enum ViewsEnum
    {
        Splash = 1,
        Start = 2,
        PlayerSelect = 3,
        MainView = 4,
        Level = 5,
        ShopItemView = 6,
        Ad = 8,
        Tutorial = 9,
        Settings = 10,
        LevelFinished = 11,
        PauseView = 12,
        QuitAreYouSureView = 13
    }
}
