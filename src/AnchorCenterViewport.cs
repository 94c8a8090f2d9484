/*
 * Places the money popup where the in-game config says. Start calls Init, which puts the
 * configured side and offset on this object's UIAnchor. Only then does it ask the HUD controls to
 * adapt the money box spawn position.
 */
using UnityEngine;
using HUD;
using HUD.InGame;
using Valbezo;

public class AnchorCenterViewport : MonoBehaviour
{
    
    [SerializeField] private HUDInGameBFFControl _bffControls;
    #region Unity
    private void Start()
    {
        Init();
    }

    public void Init()
    {
        UIAnchor.Side side = GalaxyConfig.inst.InGameModel.MoneyPopupSide;
        // Debug.Assert checks only where Unity assertions are compiled in; a side outside this
        // list is still applied below.
        Debug.Assert(side == UIAnchor.Side.Bottom ||
            side == UIAnchor.Side.BottomLeft ||
            side == UIAnchor.Side.BottomRight ||
            side == UIAnchor.Side.Center ||
            side == UIAnchor.Side.Top ||
            side == UIAnchor.Side.TopLeft ||
            side == UIAnchor.Side.TopRight);

        UIAnchor moneyPopupAnchor = GetComponent<UIAnchor>();
        // GetComponent gives null when this object has no UIAnchor, and the next line then throws.
        Debug.Assert(moneyPopupAnchor != null);

        moneyPopupAnchor.side = side;
        moneyPopupAnchor.SetCustomOffset(GalaxyConfig.inst.InGameModel.MoneyPopupOffsetXPosition, GalaxyConfig.inst.InGameModel.MoneyPopupOffsetYPosition);

        _bffControls.AdaptSpawnMoneyBoxPosition();
    }
    #endregion
}
