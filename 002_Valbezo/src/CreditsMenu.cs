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

    private float _yPos;
    private float _vDisp;


    #region Unity

    void Start()
    {
        // clip boundaries
        Vector4 aBoundaries = _creditsPanel.finalClippingRect;
        // In NGUI the clip rect is (centre x, centre y, width, height). _yPos starts one panel
        // height down, and _vDisp is width / 13: a width of 1300 gives 100.
        _yPos = (-aBoundaries.w);
        _vDisp = (aBoundaries.z / 13.0f);

        LoadConfigXml();
    }

    void OnEnable()
    {
        // On first activation OnEnable runs before Start, so _yPos and _vDisp are not yet set at
        // that point.
        onSwitchMiddle();
    }

    void OnDisable()
    {
    }

    void onSwitchMiddle()
    {
    }

    void Update()
    {
    }

    void CreateElement(string sType, string sValue)
    {
    }

    void LoadConfigXml()
    {
    }

    #endregion
}
