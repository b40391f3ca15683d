/// <summary>
/// PlayerPrefs keys shared by the scenes, and the seconds a level lasts.
/// </summary>
public class Constant
{
    public const string SELECTED_LEVEL = "selectedLevel";
    public const string LAST_UNLOCKED_LEVEL = "lastUnlockedLevel";
    public const string LANGUAGE = "language";
    public const string GAME_COMPLETED = "gameCompleted";
    public const string PURCHASE_REMOVE_AD = "purchaseRemoveAd";
    public const string SHOW_NOTE_COMPLETE = "showNoteComplete";

    public const int TIME_OUT = 60;
}
