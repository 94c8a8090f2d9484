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

    // The pages are the cells of the grid inside the panel
    private UIGrid     _pagesGrid;
    private int        _currentPage;

    // Use this for initialization
    void Start ()
    {
        Init();
    }

    void Update()
    {
        int page = Mathf.Clamp(Mathf.RoundToInt((_refPanelForDots.clipRange.x - _PanelCenterX) / _pagesGrid.cellWidth), 0, _buttonList.Count - 1);
        if (page != _currentPage)
        {
            _currentPage = page;
            Refresh();
        }
    }

    void Init()
    {
        _pagesGrid = _refPanelForDots.GetComponentInChildren<UIGrid>();
        _uiGrid = new GameObject("Dots").AddComponent<UIGrid>();
        _uiGrid.transform.parent = transform;
        _uiGrid.cellWidth = _horizontalSpacing;
        _buttonList = new List<UISprite>();
        for (int i = 0; i < _pagesGrid.transform.childCount; i++)
        {
            UISprite dot = new GameObject("Dot" + i).AddComponent<UISprite>();
            dot.transform.parent = _uiGrid.transform;
            dot.atlas = _atlas;
            dot.spriteName = _spriteName;
            dot.transform.localScale = Vector3.one * _scaleRatio;
            _buttonList.Add(dot);
        }
        _uiGrid.Reposition();
        _PanelCenterX = _refPanelForDots.clipRange.x;
        _StartPosSet = true;
        Refresh();
    }

    // The dot of the page shown is lit, the others dimmed
    public void Refresh()
    {
        for (int i = 0; i < _buttonList.Count; i++)
        {
            _buttonList[i].alpha = i == _currentPage ? 1f : 0.5f;
        }
    }
}
