/*
 * Runs the top banner. It shows the money label, the grade label and sprite, the XP bar and XP
 * labels, and the profile name. It also holds the promo and offer buttons and a banner ad instance
 * made from a prefab. Profile names from Facebook and Google live in static fields, with static
 * methods to check and reset them, so every banner shares one copy. facebookLoginGetMeAnswer takes
 * an error string and a result object. ManageXp receives a ScoreManager.LevelInfo, and
 * MoneyHasChanged receives the new amount.
 */
using UnityEngine;
using Valbezo;
using Valbezo.Debug;

public class TopBannerScreenEvents : MonoBehaviour
{
    public delegate void XpAnimationFinishedHandler();
    /// <summary>
    /// Subscribers are called through the XpAnimationFinishedHandler delegate, which takes no
    /// arguments.
    /// </summary>
    public event XpAnimationFinishedHandler XpAnimationFinished;
    public UILabel _LabelMoney;
    public UILabel labelGrade;
    [SerializeField]
    private UIButton _promoButton;
    [SerializeField]
    private UIFilledSprite _xpBar;
    public UIAnchor refAnchorForPopup;
    [SerializeField]
    private UILabel _xpStats;
    [SerializeField]
    private UILabel _xpLevelThreshold;
    [SerializeField]
    private UILabel _xpWon;
    [SerializeField]
    private UISprite _gradeSprite;
    [SerializeField]
    private UILabel _profileName;
    [SerializeField]
    private GameObject _bannerAds;
    /// <summary>
    /// Separate from the _bannerAds prefab field, so the prefab and the object made from it are
    /// tracked apart.
    /// </summary>
    private GameObject _bannerAdsInstance;
    public UIButton offerButton;
    public AbstractValbezoPopup popupDollar;
    
    /// <summary>
    /// Promos and free offers both start disabled.
    /// </summary>
    private bool _promosEnable = false;
    private bool _freeEnable = false;
    private UIPanel _localPopupCommon;
    private UIPanel _localPopupDollar;

    private bool _bHideOfferWall = false;

    /// <summary>
    /// Static and null until assigned, shared by all banners.
    /// </summary>
    private static TopBannerScreenEvents _instance = null;

    void Awake()
    {
    }

    void RelaunchAds()
    {
    }
    
    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Static, so both names survive when a banner instance is destroyed.
    /// </summary>
    static private string _sProfileNameFromFacebook;
    static private string _sProfileNameFromGoogle;

    /// <summary>
    /// Starts false; static like the names, so it is shared.
    /// </summary>
    static private bool _NameAsked = false;

    public void MoveEnvelope()
    {
    }

    /// <summary>
    /// forceRecheck lets the caller ask for a new check even when one has already been made.
    /// </summary>
    static public void CheckName(bool forceRecheck)
    {
    }

    static public void ResetGoogleName()
    {
    }

    static public void ResetFacebookName()
    {
    }

    static private void facebookLoginGetMeAnswer(string error, object result)
    {
    }

    public void EnablePromosOffers(bool enable)
    {
    }

    public void SetInPromoMenu(bool inPromoMenu)
    {
    }

    void Update()
    {
    }

    public void ManageXp(ScoreManager.LevelInfo currentLevelInfo)
    {
    }

    void XpBarAnimation()
    {
    }

    public void DisplayXPAnimation()
    {
    }

    void EndXpUpdate()
    {
    }

    void MoneyHasChanged(int newMoney)
    {
    }

    void CashClick()
    {
    }
}
