/*
 * Runs the top banner. It shows the money label, the grade label and sprite, the XP bar and XP
 * labels, and the profile name. It also holds the promo and offer buttons and a banner ad instance
 * made from a prefab. Profile names from Facebook and Google live in static fields, with static
 * methods to check and reset them, so every banner shares one copy. facebookLoginGetMeAnswer takes
 * an error string and a result object. ManageXp receives a ScoreManager.LevelInfo, and
 * MoneyHasChanged receives the new amount.
 */
using System.Collections.Generic;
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

    // The XP bar fills at this speed (whole bars a second), once round for each rank gained
    [SerializeField]
    private float _xpFillSpeed = 1f;
    private ScoreManager.LevelInfo _levelInfo;
    private int _xpRanksToFill;
    private bool _bXpAnimating;

    void Awake()
    {
        _instance = this;
    }

    void RelaunchAds()
    {
        if (Shop.kPurchasableAds.State != ShopEntry.EnumShopEntryState.ePurchasedAndApplied)
        {
            Ads.Instance.ShowBanner("TopBanner");
        }
    }
    
    void OnEnable()
    {
        Shop.Instance.moneyHasChangedEvent += MoneyHasChanged;
        MoneyHasChanged(Shop.Instance.Money);
        _levelInfo = ScoreManager.GetLevelInfo(ScoreManager.TotalXp);
        ShowXp();
        CheckName(false);
        if (_bannerAds != null)
        {
            _bannerAdsInstance = (GameObject)Instantiate(_bannerAds, transform);
        }
        RelaunchAds();
    }

    void OnDisable()
    {
        Shop.Instance.moneyHasChangedEvent -= MoneyHasChanged;
        if (_bannerAdsInstance != null)
        {
            Destroy(_bannerAdsInstance);
        }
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

    // The offer button swings back and forth
    public void MoveEnvelope()
    {
        TweenPosition swing = TweenPosition.Begin(offerButton.gameObject, 0.5f, offerButton.transform.localPosition + new Vector3(0f, 10f, 0f));
        swing.style = UITweener.Style.PingPong;
    }

    /// <summary>
    /// forceRecheck lets the caller ask for a new check even when one has already been made.
    /// </summary>
    static public void CheckName(bool forceRecheck)
    {
        if (!_NameAsked || forceRecheck)
        {
            _NameAsked = true;
            if (FB.IsLoggedIn)
            {
                FB.API("/me", Facebook.HttpMethod.GET, result => facebookLoginGetMeAnswer(result.Error, result.Text));
            }
        }
        RefreshName();
    }

    static void RefreshName()
    {
        if (_instance != null && _instance._profileName != null)
        {
            _instance._profileName.text = _sProfileNameFromFacebook ?? _sProfileNameFromGoogle ?? string.Empty;
        }
    }

    static public void ResetGoogleName()
    {
        _sProfileNameFromGoogle = null;
        _NameAsked = false;
        RefreshName();
    }

    static public void ResetFacebookName()
    {
        _sProfileNameFromFacebook = null;
        _NameAsked = false;
        RefreshName();
    }

    static private void facebookLoginGetMeAnswer(string error, object result)
    {
        if (string.IsNullOrEmpty(error))
        {
            Dictionary<string, object> me = Facebook.MiniJSON.Json.Deserialize((string)result) as Dictionary<string, object>;
            _sProfileNameFromFacebook = (string)me["name"];
        }
        RefreshName();
    }

    public void EnablePromosOffers(bool enable)
    {
        _promosEnable = enable;
        _freeEnable = enable && !_bHideOfferWall;
        _promoButton.gameObject.SetActive(_promosEnable);
        offerButton.gameObject.SetActive(_freeEnable);
    }

    public void SetInPromoMenu(bool inPromoMenu)
    {
        _promoButton.gameObject.SetActive(_promosEnable && !inPromoMenu);
    }

    void Update()
    {
        if (_bXpAnimating)
        {
            XpBarAnimation();
        }
    }

    public void ManageXp(ScoreManager.LevelInfo currentLevelInfo)
    {
        _xpRanksToFill = currentLevelInfo.levelIndex - _levelInfo.levelIndex;
        _xpWon.text = "+" + (currentLevelInfo.currentXp - _levelInfo.currentXp);
        _levelInfo = currentLevelInfo;
        _xpLevelThreshold.text = currentLevelInfo.nextLevelXp.ToString();
    }

    void XpBarAnimation()
    {
        _xpBar.fillAmount += _xpFillSpeed * Time.unscaledDeltaTime;
        if (_xpRanksToFill > 0 && _xpBar.fillAmount >= 1f)
        {
            _xpRanksToFill--;
            _xpBar.fillAmount = 0f;
        }
        else if (_xpRanksToFill <= 0 && _xpBar.fillAmount >= XpFill())
        {
            EndXpUpdate();
        }
    }

    // The part of the rank's XP already gained
    float XpFill()
    {
        int rankXp = StaticGameData.levels[_levelInfo.levelIndex].xpThreshold;
        return (float)(_levelInfo.currentXp - rankXp) / Mathf.Max(1, _levelInfo.nextLevelXp - rankXp);
    }

    public void DisplayXPAnimation()
    {
        _bXpAnimating = true;
    }

    void EndXpUpdate()
    {
        _bXpAnimating = false;
        ShowXp();
        if (XpAnimationFinished != null)
        {
            XpAnimationFinished();
        }
    }

    void ShowXp()
    {
        _xpBar.fillAmount = XpFill();
        Localiser.Instance.UpdateLocalize(labelGrade, _levelInfo.keyLoc);
        _gradeSprite.spriteName = _levelInfo.spriteName;
        _xpStats.text = _levelInfo.currentXp + "/" + _levelInfo.nextLevelXp;
    }

    void MoneyHasChanged(int newMoney)
    {
        _LabelMoney.text = newMoney.ToString();
    }

    void CashClick()
    {
        NotificationsManager.AddPopup(popupDollar, refAnchorForPopup.transform, null);
    }
}
