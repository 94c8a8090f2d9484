/// <summary>
/// Resource paths of the popups loaded by name.
/// </summary>
public static class PopupRessourceConstants
{
    public const string POPUP_TUTORIAL_BFF_PATH = "Popups/PopupTutoBFF";
}
