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
        base.ShowPopup(args);
        // The link to the piercing bullets shows while the machine gun lacks them.
        _buttonPiercing.gameObject.SetActive(!AbstractWeapon.IsUpgradeOwned(AbstractWeapon.EWeapon.E_MACHINEGUN, AbstractWeapon.EUpgradeType.E_PIERCING_BULLETS));
    }

    /// <summary>
    /// args: the target that opens the armory and the name of its method. The card then closes as
    /// its OK button closes it.
    /// </summary>
    private void OnArmoryButton()
    {
        ((GameObject)args[0]).SendMessage((string)args[1]);
        SendMessage("OnClickOK");
    }
}
