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
    }

    // This function is here because I didn't find a way to have a signal from animation on iphone
    void onSwitchMiddle()
    {
    }

    void OnDestroy()
    {
    }

    void OnEnable()
    {
    }

    /// <summary>
    /// Unity passes true when the application goes to the background and false when it comes back.
    /// </summary>
    void OnApplicationPause(bool bPause)
    {
    }

    void Init()
    {
    }

    void GiveBonusMoneyOnce(string page)
    {
    }

    void OnConnectClick()
    {
    }

    void YesConfirm()
    {
    }

    void OnHOGLikeClick()
    {
    }

    void OnAMALikeClick()
    {
    }

    void OnValbezoLikeClick()
    {
    }

    void updateUI()
    {
    }

    void LikesConfirmation(bool success)
    {
    }

    void OnFacebookLogin()
    {
    }

    void OnFacebookLogout()
    {
    }
}
