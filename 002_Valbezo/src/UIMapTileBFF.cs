using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// Map tile built on NGUI UIButtonColor. NGUI delivers OnHover, OnPress and OnClick to the object
/// with the collider.
/// </summary>
public class UIMapTileBFF : UIButtonColor
{
    public string LevelName;
    public bool GivingAirSupportItem;

    private UIMapTileBFF.EMapTileState _curState;

    public UIMapTileBFF.EMapTileState CurrentState
    {
        set
        {
        }
    }

    protected override void OnEnable()
    {
    }

    private void UpdateColorByState()
    {
    }

    private void OnClick()
    {
    }

    protected override void OnHover(bool isOver)
    {
    }

    protected override void OnPress(bool isPressed)
    {
    }

    public void FakePress()
    {
    }

    /// <summary>
    /// Closed is 0, so it is the value of _curState before CurrentState is set.
    /// </summary>
    public enum EMapTileState
    {
        Closed,
        Selected,
        Current,
        Finished,
        FinishedButForcedClosed,
        CurrentSelected
    }

    /// <summary>
    /// Static, so every tile shares it. Null means no tile has been pressed.
    /// </summary>
    private static UIMapTileBFF _lastPressedTile = null;
}
