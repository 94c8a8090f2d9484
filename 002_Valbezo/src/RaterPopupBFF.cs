/*
 * Rating popup with yes and no choices, built on AbstractValbezoPopup.
 */
using UnityEngine;

public class RaterPopupBFF : AbstractValbezoPopup
{
    void OnClickNo()
    {
    }

    void OnClickYes()
    {
    }

    public override void ShowPopup(object[] args)
    {
    }

    public override void OnBackActionCalled()
    {
    }
}
