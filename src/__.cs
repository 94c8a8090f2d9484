/// <summary>
/// Names shared by the menus, kept as constants so every caller spells them the same way.
/// </summary>
public static class __
{
    public const string UI_TUTORIAL_ITEM = "UI_TUTORIAL_ITEM";
}
