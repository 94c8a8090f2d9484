/*
 * A map tile button coloured by its state. Setting CurrentState, or enabling the tile, applies
 * that state's default colour. Clicks on tiles that are not closed play a sound and pass the tile
 * to MapMenuScreenBFF. FakePress replays a press, release and click from code.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class UIMapTileBFF : UIButtonColor
{
    public string LevelName;
    public bool GivingAirSupportItem;

    private UIMapTileBFF.EMapTileState _curState;

    public UIMapTileBFF.EMapTileState CurrentState
    {
        get { return _curState; }
        set
        {
            _curState = value;
            UpdateColorByState();
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        UpdateColorByState();
    }

    private void UpdateColorByState()
    {
        // Hover and press tint the tile, then it goes back to its state colour.
        Color[] colorByState = { Color.grey, Color.white, Color.yellow, Color.green, Color.grey, Color.white };
        // Indexed by enum order: Closed grey, Selected white, Current yellow, Finished green,
        // FinishedButForcedClosed grey, CurrentSelected white; a new state needs an entry here.
        defaultColor = colorByState[(int)_curState];
        SetColor(defaultColor);
    }

    private void OnClick()
    {
        // Both closed states ignore clicks, including one from FakePress.
        if (_curState == EMapTileState.Closed || _curState == EMapTileState.FinishedButForcedClosed)
        {
            return;
        }
        MasterAudio.PlaySound("MapTile");
        MapMenuScreenBFF.Instance.SelectMission(this);
    }

    protected override void OnHover(bool isOver)
    {
        base.OnHover(isOver);
    }

    protected override void OnPress(bool isPressed)
    {
        _lastPressedTile = this;
        base.OnPress(isPressed);
    }

    public void FakePress()
    {
        // Goes through OnPress so the tint and last pressed tile change as on a real touch.
        OnPress(true);
        OnPress(false);
        OnClick();
    }

    public enum EMapTileState
    {
        Closed,
        Selected,
        Current,
        Finished,
        FinishedButForcedClosed,
        CurrentSelected
    }

    private static UIMapTileBFF _lastPressedTile = null;
}
