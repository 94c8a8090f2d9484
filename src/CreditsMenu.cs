/*
 * Rolls a credits list up through a clipped NGUI panel. Start measures the panel's clip rect for
 * the start height and the row spacing. LoadConfigXml then builds a content object under the
 * panel, with one UILabel row per element of the Credits text resource. Update moves the content
 * up at a steady speed and jumps it back once it passes the last row. OnEnable and OnDisable also
 * put it back at the start.
 */
using UnityEngine;
using Valbezo;
using Object = System.Object;

public class CreditsMenu : MonoBehaviour
{

    [SerializeField]
    UIPanel _creditsPanel = null;

    // font
    [SerializeField]
    UIFont _font = null;

    [SerializeField]
    float _fontSizeName;

    [SerializeField]
    float _fontSizeTitle;

    [SerializeField]
    float _fontSizeSubTitle;

    [SerializeField]
    float _fontSizeLegalMention;

    // Positions
    [SerializeField]
    float _movingTime;

    /// <summary>
    /// Start height: the content sits here when a roll begins.
    /// </summary>
    private float _yPos;
    /// <summary>
    /// Vertical gap between two rows.
    /// </summary>
    private float _vDisp;

    // The rows roll inside this, _contentHeight high.
    private Transform _content;
    private float _contentHeight;


    #region Unity

    void Start()
    {
        // clip boundaries
        Vector4 aBoundaries = _creditsPanel.finalClippingRect;
        // With a rect whose z is 650 and w is 400, rows are 50 apart and the content starts at
        // -400.
        _yPos = (-aBoundaries.w);
        _vDisp = (aBoundaries.z / 13.0f);

        LoadConfigXml();
    }

    void OnEnable()
    {
        onSwitchMiddle();
    }

    void OnDisable()
    {
        if (_content != null)
        {
            _content.localPosition = new Vector3(0f, _yPos, 0f);
        }
    }

    void onSwitchMiddle()
    {
        // Run from OnEnable before Start too: then there is nothing to roll yet.
        if (_content != null)
        {
            _content.localPosition = new Vector3(0f, _yPos, 0f);
        }
    }

    void Update()
    {
        // The roll goes from one panel height below to past its last line in _movingTime, then again.
        float distance = _contentHeight - _yPos;
        Vector3 position = _content.localPosition;
        // Example: 20 rows 50 apart give a height of 1000, which is 1400 units from -400, so with
        // _movingTime 20 the content climbs 70 units a second. A _movingTime of zero makes the
        // step infinite, so the content resets every frame.
        position.y += distance / _movingTime * Time.deltaTime;
        _content.localPosition = position.y > _contentHeight ? new Vector3(0f, _yPos, 0f) : position;
    }

    void CreateElement(string sType, string sValue)
    {
        GameObject element = new GameObject(sValue);
        element.transform.parent = _content;
        UILabel label = element.AddComponent<UILabel>();
        label.font = _font;
        label.text = sValue;
        // Any other type, an absent one included, gets the name size.
        float size = sType == "title" ? _fontSizeTitle : sType == "subtitle" ? _fontSizeSubTitle : sType == "legal" ? _fontSizeLegalMention : _fontSizeName;
        element.transform.localScale = new Vector3(size, size, 1f);
        // Each row goes one gap below the one before, so _contentHeight ends as the row count
        // times the gap.
        element.transform.localPosition = new Vector3(0f, -_contentHeight, 0f);
        _contentHeight += _vDisp;
    }

    void LoadConfigXml()
    {
        _content = new GameObject("CreditsContent").transform;
        _content.parent = _creditsPanel.transform;
        _content.localPosition = new Vector3(0f, _yPos, 0f);
        // An absent Credits resource leaves credits null, and the parse below then throws.
        TextAsset credits = (TextAsset)Resources.Load("Credits");
        foreach (Valbezo.Utils.XMLElement element in Valbezo.Utils.XMLElement.Parse(credits.text).GetChildren("element"))
        {
            CreateElement(element.GetAttribute("type"), element.GetAttribute("value"));
        }
    }

    #endregion
}
