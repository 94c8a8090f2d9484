/*
 * Tracks Facebook connection and page likes for three pages. Each page has a like sprite, a reward
 * amount label, a coin sprite and a liked flag. A connect button and a description label complete
 * the screen. Start calls updateUI when the component first runs, so the screen reflects the flags
 * before any click handler fires. popupConfirm and GivenBonusDollar come from the Inspector or
 * other scripts.
 */
using System.Linq;
using UnityEngine;
using Facebook.MiniJSON;
using Valbezo;
using Valbezo.Debug;

public class FacebookMenu : MonoBehaviour
{
    /// <summary>
    /// Each page identifier is a compile-time constant, paired with the widgets and _is…PageLiked
    /// flag that share its prefix.
    /// </summary>
    const string ValbezoID = "YOUR_FACEBOOK_PAGE_ID_1";
    const string AMAID = "YOUR_FACEBOOK_PAGE_ID_2";
    const string HOGID = "YOUR_FACEBOOK_PAGE_ID_3";

    /// <summary>
    /// Public, so Unity serializes it and the value comes from the Inspector; it is zero when left
    /// unset.
    /// </summary>
    public int GivenBonusDollar;

    public AbstractValbezoPopup popupConfirm;

    [SerializeField]
    private UIButton _connectButton;

    [SerializeField]
    private UILabel _likeDescription;

    [SerializeField]
    private UISprite _HOGLike;

    [SerializeField]
    private UISprite _AMALike;

    [SerializeField]
    private UISprite _ValbezoLike;

    [SerializeField]
    private UILabel _HOGLikeAmount;

    [SerializeField]
    private UILabel _AMALikeAmount;

    [SerializeField]
    private UILabel _ValbezoLikeAmount;

    [SerializeField]
    private UISprite _HOGLikeAmountCoins;

    [SerializeField]
    private UISprite _AMALikeAmountCoins;

    [SerializeField]
    private UISprite _ValbezoLikeAmountCoins;

    /// <summary>
    /// Every state flag starts false when the component is created.
    /// </summary>
    private bool _isValbezoPageLiked;
    private bool _isAMAPageLiked;
    private bool _isHOGPageLiked;
    private bool _isLoginSucceeded;
    private bool _isloggedOut;
    private bool _isAskingLike;
    private bool _isIOS;

    // Use this for initialization
    void Awake()
    {
        _isIOS = Application.platform == RuntimePlatform.IPhonePlayer;
        _isValbezoPageLiked = IsLiked(ValbezoID);
        _isAMAPageLiked = IsLiked(AMAID);
        _isHOGPageLiked = IsLiked(HOGID);
    }
     /// <summary>
     /// Unity calls Start once, after Awake and before this component's first Update.
     /// </summary>
     void Start()
    {
        updateUI();
    }

    // Use this for facebook to be activated within the appmenu
    public void InitializeFacebook()
    {
        FacebookSocial.setInitCompleteDeleg(userId => Init());
        FacebookSocial.startInstance();
    }

    // This function is here because I didn't find a way to have a signal from animation on iphone
    void onSwitchMiddle()
    {
        if (!FB.IsInitialized)
        {
            InitializeFacebook();
        }
        updateUI();
        Analytics.Instance.SendView("menu/facebookMenu");
    }

    void OnDestroy()
    {
        FacebookSocial.setInitCompleteDeleg(null);
    }

    void OnEnable()
    {
        updateUI();
    }

    /// <summary>
    /// Unity passes true when the application goes to the background and false when it comes back.
    /// </summary>
    void OnApplicationPause(bool bPause)
    {
        // Back from the page: is it liked now?
        if (!bPause && _isAskingLike)
        {
            _isAskingLike = false;
            FB.API("me/likes/" + _askedPage, Facebook.HttpMethod.GET, result => LikesConfirmation(result.Error == null && result.Text.Contains(_askedPage)));
        }
    }

    void Init()
    {
        _isLoginSucceeded = FB.IsLoggedIn;
        updateUI();
    }

    void GiveBonusMoneyOnce(string page)
    {
        if (IsLiked(page))
        {
            return;
        }
        Shop.Instance.AddMoney(GivenBonusDollar);
        ValbezoGame._Settings.SetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_GAMEPLAY, kLikedKey + page, true);
        ValbezoGame.SaveGame();
    }

    void OnConnectClick()
    {
        if (_isLoginSucceeded)
        {
            NotificationsManager.AddPopup(popupConfirm, null, new object[] { "T_FB_LOGOUT_TITLE", "T_FB_LOGOUT_DESC", gameObject, "YesConfirm" });
        }
        else
        {
            FacebookSocial.Login(success =>
            {
                if (success)
                {
                    OnFacebookLogin();
                }
            });
        }
    }

    void YesConfirm()
    {
        FB.Logout();
        OnFacebookLogout();
    }

    void OnHOGLikeClick()
    {
        AskLike(HOGID);
    }

    void OnAMALikeClick()
    {
        AskLike(AMAID);
    }

    void OnValbezoLikeClick()
    {
        AskLike(ValbezoID);
    }

    void updateUI()
    {
        _connectButton.GetComponentInChildren<UILabel>().text = Localization.Get(_isLoginSucceeded ? "T_FB_LOGOUT" : "T_FB_CONNECT");
        _connectButton.isEnabled = true;
        _likeDescription.text = Localization.Get(_isLoginSucceeded ? "T_FB_LIKE_DESC" : "T_FB_CONNECT_DESC");
        _HOGLikeAmount.text = _AMALikeAmount.text = _ValbezoLikeAmount.text = GivenBonusDollar.ToString();
        ShowPage(_HOGLike, _HOGLikeAmount, _HOGLikeAmountCoins, _isHOGPageLiked);
        ShowPage(_AMALike, _AMALikeAmount, _AMALikeAmountCoins, _isAMAPageLiked);
        ShowPage(_ValbezoLike, _ValbezoLikeAmount, _ValbezoLikeAmountCoins, _isValbezoPageLiked);
    }

    void LikesConfirmation(bool success)
    {
        if (success)
        {
            GiveBonusMoneyOnce(_askedPage);
            _isValbezoPageLiked = IsLiked(ValbezoID);
            _isAMAPageLiked = IsLiked(AMAID);
            _isHOGPageLiked = IsLiked(HOGID);
        }
        updateUI();
    }

    void OnFacebookLogin()
    {
        _isLoginSucceeded = true;
        _isloggedOut = false;
        updateUI();
        TopBannerScreenEvents.CheckName(true);
    }

    void OnFacebookLogout()
    {
        _isLoginSucceeded = false;
        _isloggedOut = true;
        TopBannerScreenEvents.ResetFacebookName();
        updateUI();
    }

    // A liked page was paid its bonus; both are kept in the save.
    const string kLikedKey = "FacebookLiked_";

    private string _askedPage;

    bool IsLiked(string page)
    {
        return ValbezoGame._Settings.GetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_GAMEPLAY, kLikedKey + page, false);
    }

    void AskLike(string page)
    {
        _askedPage = page;
        _isAskingLike = true;
        FacebookSocial.LikePage(page);
    }

    // A liked page shows its like sprite; the others show the bonus they pay.
    static void ShowPage(UISprite like, UILabel amount, UISprite coins, bool liked)
    {
        like.enabled = liked;
        amount.enabled = !liked;
        coins.enabled = !liked;
    }
}
