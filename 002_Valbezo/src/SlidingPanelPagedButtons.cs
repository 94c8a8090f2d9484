/*
 * Draws page indicator dots for a sliding panel. The dots use the given atlas and sprite, scaled
 * by _scaleRatio, spaced by _horizontalSpacing and kept in _buttonList alongside a UIGrid.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlidingPanelPagedButtons : MonoBehaviour
{
    #region Constants

    [SerializeField]
    private UIPanel _refPanelForDots;

    [SerializeField]
    private UIAtlas _atlas;

    [SerializeField]
    private string _spriteName;

    [SerializeField]
    private float _scaleRatio;

    [SerializeField]
    private float _horizontalSpacing;

    #endregion

    private float      _PanelCenterX;
    /// <summary>
    /// Starts false, so the start position counts as not yet recorded.
    /// </summary>
    private bool       _StartPosSet = false;
    private UIGrid     _uiGrid;

    private List<UISprite> _buttonList;

    // Use this for initialization
    void Start ()
    {
    }

    void Update()
    {
    }

    void Init()
    {
    }

    public void Refresh()
    {
    }
}
