using UnityEngine;

/// <summary>
/// The base fields are private, so this subclass cannot reach them. It only adds a button and a
/// ShowPopup override.
/// </summary>
public class PopupTutoCoverBFF : PopupTutoBFF
{
    [SerializeField]
    private UIButton _buttonPiercing;

    public override void ShowPopup(object[] args)
    {
    }

    private void OnArmoryButton()
    {
    }
}
