/*
 * Shows the end-of-mission results. Callers set counts, goals and award flags through setters, and
 * the ones that touch labels call Init first so the child widgets are found by name. When
 * WaveManager raises MissionHasReallyFinishedEvent, StartMenuAnimation disables the buttons and
 * starts a chain of callbacks. Bunker status, enemies and score each roll up through a
 * TextCounter, pausing on a medal popup when that medal was just won. Then come the money (paid
 * twice with the coins doubler), the top banner XP animation, a level-up popup on promotion, a war
 * goody popup, a free air-support popup, and the two character popups, each shown once.
 * FinishedAnimation re-enables the buttons and may queue the rater or retry popup.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// Mission result panel. It holds popups, promos and sounds from the Inspector, plus many private
/// UI references.
/// </summary>
public class ResultPanelBFF : MonoBehaviour
{
    [SerializeField]
    private AbstractValbezoPopup _raterPopup;
    [SerializeField]
    private AbstractValbezoPopup _medalPopup;
    [SerializeField]
    private AbstractValbezoPopup _newMedalPopup;
    [SerializeField]
    private AbstractValbezoPopup _bernardLaGachettePopup;
    [SerializeField]
    private AbstractValbezoPopup _dedeLaBraisePopup;
    /// <summary>
    /// Serialized arrays may be empty. Code that indexes them must check the length first.
    /// </summary>
    [SerializeField]
    private AbstractValbezoPopup[] _levelUpPopups;
    [SerializeField]
    private PopupLevelUpPromo _levelUpPromo;
    [SerializeField]
    private PopupLevelUpPromo _retryPromo;
    [SerializeField]
    private AbstractValbezoPopup[] _warGoodiesPopup;
    [SerializeField]
    private AbstractValbezoPopup _freeAirSupportGiftPopup;
    [SerializeField]
    private GameObject _betterScore;
    /// <summary>
    /// Public, so Unity serializes these fields and they are set in the Inspector.
    /// </summary>
    public float countingTime;
    public BoxCollider serviceStarButton;
    public BoxCollider serviceCrossButton;
    public BoxCollider soldierMedalButton;
    [SerializeField]
    private AudioClip _victoryAudioClip;
    [SerializeField]
    private AudioClip _defeatAudioClip;
    [SerializeField]
    private UIPanel _dollarBoxFree;
    /// <summary>
    /// The labels, buttons and sprites from here down are private and not serialized. Unity never
    /// fills them, so code must assign them.
    /// </summary>
    private UILabel _bunkerStatusTitleLabel;
    private UILabel _bunkerStatusCountLabel;
    private UILabel _enemiesCountLabel;
    private UILabel _scoreCountLabel;
    private UILabel _missionTitle;

    /// <summary>
    /// The counts are only stored by their setters. Their labels change when the animation counts
    /// up to them.
    /// </summary>
    private int _bunkerStatusCount;
    private int _enemiesCount;
    private int _scoreCount;
    private UILabel _highScoreTitleLabel;
    private UILabel _highScoreCountLabel;

    private int _highScoreCount;
    private UILabel _timeTitleLabel;
    private UILabel _timeCountLabel;
    private UILabel _moneyWonBonusLabel;
    private UISprite _goldBonus;
    private UISprite _x2;
    private UILabel _bunkerStatusGoalLabel;

    private int _bunkerStatusGoal;
    private UILabel _enemiesGoalLabel;

    private int _enemiesGoal;
    private UILabel _scoreGoalLabel;

    private int _scoreGoal;
    private UILabel _moneyWonLabel;

    private int _moneyWon;
    private UILabel _missionDifficulty;
    private UIButton _actionButton;
    private UIButton _buyButton;
    private UIButton _navigationButton;
    private UIButton _shareButton;
    private UISprite _scoreBackGround;
    private UISprite _serviceCross;
    private UISprite _dollars;
    private UISprite _serviceCrossNo;
    private UISprite _serviceStar;
    private UISprite _serviceStarNo;
    private UISprite _soldierMedal;
    private UISprite _soldierMedalNo;
    private UISprite _spriteTitle;
    private UISprite _check;

    /// <summary>
    /// Every bool below starts false on each new instance.
    /// </summary>
    private bool _alreadyInit;
    private bool _win;
    private bool _serviceStarWon;
    private bool _serviceCrossWon;
    private bool _soldierMedalWon;
    /// <summary>
    /// Each medal has two flags. One set belongs to JustWonMedal and the other to
    /// SetAlreadyWonMedal, which take the same parameters.
    /// </summary>
    private bool _justWonServiceStar;
    private bool _justWonServiceCross;
    private bool _justWonSoldierMedal;
    private bool _hasSubscribed;
    private bool _animationIsFinished;
    private bool _retry;
    private bool _alreadySeenRetryPopup;

    private TopBannerScreenEvents _topBanner;
    private bool _isHighScore;
    private bool _justWonWarGoody;
    /// <summary>
    /// Same index pair as the parameters of SetWarGoodyEarned. Both are 0 until set.
    /// </summary>
    private int _wonWarGoodyCollectionIndex;
    private int _wonWarGoodyIndex;
    private bool _airSupportGiven;
    private AirSupportManager.EDropType _givenAirSupport;

    /// <summary>
    /// The public properties below only have setters and cannot be read back.
    /// </summary>
    public UILabel MissionTitle
    {
        set
        {
            _missionTitle = value;
        }
    }

    public UIButton ShareButton
    {
        set
        {
            _shareButton = value;
        }
    }

    public UILabel MissionDifficulty
    {
        set
        {
            _missionDifficulty = value;
        }
    }

    public int BunkerStatusCount
    {
        set
        {
            _bunkerStatusCount = value;
        }
    }

    public int BunkerStatusGoal
    {
        set
        {
            // The label fields are null until Init finds them, so every setter that writes a label
            // calls Init first.
            Init();
            _bunkerStatusGoal = value;
            _bunkerStatusGoalLabel.text = value.ToString();
        }
    }

    public int EnemiesGoal
    {
        set
        {
            Init();
            _enemiesGoal = value;
            _enemiesGoalLabel.text = value.ToString();
        }
    }

    public int ScoreGoal
    {
        set
        {
            Init();
            _scoreGoal = value;
            _scoreGoalLabel.text = value.ToString();
        }
    }

    public int EnemiesCount
    {
        set
        {
            _enemiesCount = value;
        }
    }

    public int HighScoreCount
    {
        set
        {
            Init();
            _highScoreCount = value;
            _highScoreCountLabel.text = value.ToString();
        }
    }

    public bool isHighScore
    {
        set
        {
            _isHighScore = value;
        }
    }

    public int MoneyWon
    {
        set
        {
            _moneyWon = value;
        }
    }

    public int ScoreCount
    {
        set
        {
            _scoreCount = value;
        }
    }

    public string TimeCount
    {
        set
        {
            Init();
            _timeCountLabel.text = value;
        }
    }

    private void Start()
    {
        // Init may already have run through a setter; _alreadyInit makes this call return at once.
        Init();
    }

    public void Init()
    {
        // OnDisable clears _alreadyInit, so re-enabling the panel finds the widgets and subscribes
        // to the events again.
        if (_alreadyInit)
        {
            return;
        }
        _alreadyInit = true;
        _bunkerStatusCountLabel = Label("BunkerStatusCount");
        _enemiesCountLabel = Label("EnemiesCount");
        _scoreCountLabel = Label("ScoreCount");
        _moneyWonLabel = Label("MoneyWon");
        _highScoreCountLabel = Label("HighScoreCount");
        _timeCountLabel = Label("TimeCount");
        _bunkerStatusGoalLabel = Label("BunkerStatusGoal");
        _enemiesGoalLabel = Label("EnemiesGoal");
        _scoreGoalLabel = Label("ScoreGoal");
        _goldBonus = Sprite("GoldBonus");
        _x2 = Sprite("X2");
        _spriteTitle = Sprite("SpriteTitle");
        _serviceCross = Sprite("ServiceCross");
        _serviceCrossNo = Sprite("ServiceCrossNo");
        _serviceStar = Sprite("ServiceStar");
        _serviceStarNo = Sprite("ServiceStarNo");
        _soldierMedal = Sprite("SoldierMedal");
        _soldierMedalNo = Sprite("SoldierMedalNo");
        _actionButton = Utils.FindInChildren<UIButton>(this, "ActionButton");
        _buyButton = Utils.FindInChildren<UIButton>(this, "BuyButton");
        _navigationButton = Utils.FindInChildren<UIButton>(this, "NavigationButton");
        _shareButton = Utils.FindInChildren<UIButton>(this, "ShareButton");
        // The counted labels roll their numbers up.
        foreach (UILabel counted in new UILabel[] { _bunkerStatusCountLabel, _enemiesCountLabel, _scoreCountLabel, _moneyWonLabel })
        {
            // Count finds these counters with GetComponent, so only these four labels can be
            // counted.
            counted.gameObject.AddComponent<TextCounter>().CounterLabel = counted;
        }
        WaveManager.MissionHasReallyFinishedEvent += OnMissionHasReallyFinished;
        _topBanner = FindObjectOfType<TopBannerScreenEvents>();
        _topBanner.XpAnimationFinished += FinishedTopBannerXpAnimation;
        // _hasSubscribed tells OnDisable to remove the banner handler, which depends on _topBanner
        // having been found here.
        _hasSubscribed = true;
        // The medal buttons stay off until FinishedAnimation, so no medal popup can open
        // mid-chain.
        EnableMedalButtons(false);
    }

    private void OnDisable()
    {
        if (_hasSubscribed)
        {
            _topBanner.XpAnimationFinished -= FinishedTopBannerXpAnimation;
            ((Valbezo.ShopItem)Valbezo.Shop.kShopData[kCoinsDoubler]).OwnedCountHasChanged -= OnBuyCoinsDoubler;
        }
        WaveManager.MissionHasReallyFinishedEvent -= OnMissionHasReallyFinished;
        // These resets let the next mission's results start from scratch. Update also listens for
        // a skip tap again.
        _alreadyInit = false;
        _hasSubscribed = false;
        _animationIsFinished = false;
    }

    public void setWinState(bool victory)
    {
        Init();
        _win = victory;
        _spriteTitle.spriteName = victory ? "victory" : "defeat";
        audio.PlayOneShot(victory ? _victoryAudioClip : _defeatAudioClip);
        // The label matches the branch in OnActionClick: a win continues to the menu and a defeat
        // retries the level.
        _actionButton.GetComponentInChildren<UILabel>().text = Localization.Get(victory ? "T_CONTINUE" : "T_RETRY");
        _dollarBoxFree.gameObject.SetActive(victory);
        ActOnShareButton();
    }

    public void ActOnShareButton()
    {
        _shareButton.gameObject.SetActive(FB.IsLoggedIn);
    }

    public void JustWonMedal(ScoreManager.EMedal medal, bool won)
    {
        // These flags decide where the counting chain pauses for a new-medal popup. The flags set
        // by SetAlreadyWonMedal drive the sprites and the medal button popups.
        Utils.SetMedalFlag(medal, won, ref _justWonServiceCross, ref _justWonServiceStar, ref _justWonSoldierMedal);
    }

    public void SetAlreadyWonMedal(ScoreManager.EMedal medal, bool won)
    {
        Init();
        Utils.SetMedalFlag(medal, won, ref _serviceCrossWon, ref _serviceStarWon, ref _soldierMedalWon);
        // All three arrays use the same order: cross, star, soldier medal.
        Utils.ShowMedals(new UISprite[] { _serviceCross, _serviceStar, _soldierMedal }, new UISprite[] { _serviceCrossNo, _serviceStarNo, _soldierMedalNo }, new bool[] { _serviceCrossWon, _serviceStarWon, _soldierMedalWon });
    }

    public void SetWarGoodyEarned(bool won, int collectionIndex, int warGoodyIndex)
    {
        _justWonWarGoody = won;
        _wonWarGoodyCollectionIndex = collectionIndex;
        _wonWarGoodyIndex = warGoodyIndex;
    }

    public void SetAirSupportGiven(bool given, AirSupportManager.EDropType dropType)
    {
        _airSupportGiven = given;
        _givenAirSupport = dropType;
    }

    public void StartMenuAnimation()
    {
        Init();
        EnableButtons(false);
        StartCountingBunkerStatus();
    }

    /// <summary>
    /// Each Display...Popup method is paired with an On...OkClick handler.
    /// </summary>
    private void DisplayBernardLaGachettePopup()
    {
        ShowCharacterOnce(_bernardLaGachettePopup, "machinegun", OnBernardLaGachettePopupOkClick);
    }

    private void OnBernardLaGachettePopupOkClick()
    {
        DisplayDedeLaBraisePopup();
    }

    private void DisplayDedeLaBraisePopup()
    {
        ShowCharacterOnce(_dedeLaBraisePopup, "flamethrower", OnDedeLaBraisePopupOkClick);
    }

    private void OnDedeLaBraisePopupOkClick()
    {
        FinishedAnimation();
    }

    private void DisplayWarGoodyPopup()
    {
        // The bounds check keeps a collection index with no popup from throwing. In that case the
        // chain goes straight on. The last two args are this object and a method name, which the
        // popup uses to call back.
        if (_justWonWarGoody && _wonWarGoodyCollectionIndex < _warGoodiesPopup.Length)
        {
            NotificationsManager.AddPopup(_warGoodiesPopup[_wonWarGoodyCollectionIndex], null, new object[] { _wonWarGoodyCollectionIndex, _wonWarGoodyIndex, gameObject, "OnWarGoodyPopupOkClick" });
        }
        else
        {
            OnWarGoodyPopupOkClick();
        }
    }

    // A map's first win may give an air support: its popup shows before the characters.
    private void OnWarGoodyPopupOkClick()
    {
        if (_airSupportGiven)
        {
            ShowThen(_freeAirSupportGiftPopup, DisplayBernardLaGachettePopup, new object[] { _givenAirSupport });
            return;
        }
        DisplayBernardLaGachettePopup();
    }

    private void StartCountingBunkerStatus()
    {
        // For example, with the soldier medal just won, the counter ends in
        // DisplaySoldierMedalWonPopup, and its OK calls OnSoldierMedalPopupOkClick by name, which
        // counts the enemies. Without the medal it counts the enemies directly. The cast gives the
        // conditional one delegate type.
        Count(_bunkerStatusCountLabel, _bunkerStatusCount, _justWonSoldierMedal ? (TextCounter.EndTextCountingEvent)DisplaySoldierMedalWonPopup : StartCountingEnemies);
    }

    private void OnBuyCoinsDoubler(Valbezo.ShopItem item, int count)
    {
        // Buying the doubler after the count pays _moneyWon a second time and shows the doubled
        // amount.
        Valbezo.Shop.Instance.AddMoney(_moneyWon);
        ShowDoubledMoney();
    }

    private void InitCoinsDoubler()
    {
        Valbezo.ShopItem doubler = (Valbezo.ShopItem)Valbezo.Shop.kShopData[kCoinsDoubler];
        _buyButton.GetComponentInChildren<SerializedPriceEntry>(true).ShopEntry = doubler;
        _buyButton.gameObject.SetActive(doubler.OwnedCount == 0);
        // The handler is removed in OnDisable, but only when Init had subscribed.
        doubler.OwnedCountHasChanged += OnBuyCoinsDoubler;
    }

    private void DisplaySoldierMedalWonPopup()
    {
        // Each callback is a method name string that the popup calls back by name, so renaming the
        // handler breaks the chain.
        ShowMedal(_newMedalPopup, ScoreManager.EMedal.E_MEDAL_SOLDIER_MEDAL, true, "OnSoldierMedalPopupOkClick");
    }

    private void OnSoldierMedalPopupOkClick()
    {
        StartCountingEnemies();
    }

    private void StartCountingEnemies()
    {
        Count(_enemiesCountLabel, _enemiesCount, _justWonServiceCross ? (TextCounter.EndTextCountingEvent)DisplayServiceCrossWonPopup : StartCountingScore);
    }

    private void DisplayServiceCrossWonPopup()
    {
        ShowMedal(_newMedalPopup, ScoreManager.EMedal.E_MEDAL_SERVICE_CROSS, true, "OnServiceCrosslPopupOkClick");
    }

    private void OnServiceCrosslPopupOkClick()
    {
        StartCountingScore();
    }

    private void StartCountingScore()
    {
        // The high-score badge appears before the score starts counting.
        _betterScore.SetActive(_isHighScore);
        Count(_scoreCountLabel, _scoreCount, _justWonServiceStar ? (TextCounter.EndTextCountingEvent)DisplayServiceStarWonPopup : DisplayMoneyWon);
    }

    private void OnServiceStarlPopupOkClick()
    {
        DisplayMoneyWon();
    }

    private void DisplayServiceStarWonPopup()
    {
        ShowMedal(_newMedalPopup, ScoreManager.EMedal.E_MEDAL_SERVICE_STAR, true, "OnServiceStarlPopupOkClick");
    }

    public void OnServiceCrossClick()
    {
        // The medal buttons show the goal popup with no callback, so closing it continues nothing.
        ShowMedal(_medalPopup, ScoreManager.EMedal.E_MEDAL_SERVICE_CROSS, _serviceCrossWon, null);
    }

    public void OnServiceStarClick()
    {
        ShowMedal(_medalPopup, ScoreManager.EMedal.E_MEDAL_SERVICE_STAR, _serviceStarWon, null);
    }

    public void OnSoldierMedalClick()
    {
        ShowMedal(_medalPopup, ScoreManager.EMedal.E_MEDAL_SOLDIER_MEDAL, _soldierMedalWon, null);
    }

    private void DisplayMoneyWon()
    {
        // With the coins doubler the bonus is paid twice.
        bool doubled = ((Valbezo.ShopItem)Valbezo.Shop.kShopData[kCoinsDoubler]).OwnedCount > 0;
        // For example, with _moneyWon at 150 and the doubler owned, 150 more goes to the shop and
        // the label rolls to 300.
        if (doubled)
        {
            Valbezo.Shop.Instance.AddMoney(_moneyWon);
        }
        _goldBonus.enabled = doubled;
        _x2.enabled = doubled;
        Count(_moneyWonLabel, doubled ? _moneyWon * 2 : _moneyWon, AnimateTopBannerXp);
        // The buy button appears only while the doubler is not owned.
        InitCoinsDoubler();
    }

    private void AnimateTopBannerXp()
    {
        _topBanner.ManageXp(ScoreManager.GetLevelInfo(ScoreManager.TotalXp));
        // When the banner finishes this animation, it raises XpAnimationFinished, which continues
        // in FinishedTopBannerXpAnimation.
        _topBanner.DisplayXPAnimation();
    }

    private void EnableButtons(bool enable)
    {
        _actionButton.isEnabled = enable;
        _navigationButton.isEnabled = enable;
        _shareButton.isEnabled = enable;
    }

    private void FinishedTopBannerXpAnimation()
    {
        int rank = ScoreManager.LevelIndex;
        // LevelIndex indexes _levelUpPopups. A rank past the array's end skips the level-up popup
        // instead of throwing.
        if (ScoreManager.getInstance.HasBeenPromotedThisMission && rank < _levelUpPopups.Length)
        {
            ShowThen(_levelUpPopups[rank], DisplayWarGoodyPopup);
        }
        else
        {
            DisplayWarGoodyPopup();
        }
    }

    private void FinishedAnimation()
    {
        _animationIsFinished = true;
        EnableButtons(true);
        EnableMedalButtons(true);
        // The rater popup shows only on a win and while the kRatedKey preference is 0. On a
        // defeat, the retry popup shows once per instance, because OnDisable does not reset
        // _alreadySeenRetryPopup.
        if (_win && PlayerPrefs.GetInt(RaterPopupBFF.kRatedKey, 0) == 0)
        {
            NotificationsManager.AddPopup(_raterPopup, null, null);
        }
        else if (!_win && !_alreadySeenRetryPopup)
        {
            _alreadySeenRetryPopup = true;
            NotificationsManager.AddPopup(_retryPromo, null, new object[] { gameObject, "ActOnShareButton", "OnActionClick", false });
        }
    }

    private void Update()
    {
        // A tap rolls the remaining counts at once.
        if (!_animationIsFinished && Input.GetMouseButtonDown(0))
        {
            countingTime = kSkippedCountingTime;
        }
    }

    private void OnShareScoreClick()
    {
        // The localized format receives the score as its first argument.
        FacebookSocial.Share(string.Format(Localization.Get("T_SHARE_SCORE"), _scoreCount));
    }

    private void OnActionClick()
    {
        // A tutorial mission's result screen hands on to its tutorial (its conclusion scene).
        if (InGameScene.Instance.TutoManagerInstance != null)
        {
            // A tutorial mission hands the action to its tutorial manager and skips both the win
            // and defeat branches.
            InGameScene.Instance.TutoManagerInstance.ResultScreenAction();
            return;
        }
        if (_win)
        {
            ToMenuClick();
            return;
        }
        _retry = true;
        // A retry reloads the scene currently loaded.
        LoadingSceneManager.StartLoadingLevel(Application.loadedLevelName);
    }

    private void ToMenuClick()
    {
        // The flag makes MainMenuScreenBFF skip itself on enable and go to the map.
        MainMenuScreenBFF.fromMissions = true;
        LoadingSceneManager.StartLoadingLevel(ValbezoGame.CurrentScene);
    }

    // The mission is over (its end sequence played): the results roll.
    private void OnMissionHasReallyFinished(bool bVictory, WaveManager.MissionDescription missionDescription)
    {
        StartMenuAnimation();
    }

    /// <summary>
    /// This is the key of the coins doubler in Valbezo.Shop.kShopData.
    /// </summary>
    private const string kCoinsDoubler = "CoinsDoubler";
    private const float kSkippedCountingTime = 0.01f;

    private UILabel Label(string childName)
    {
        return Utils.FindInChildren<UILabel>(this, childName);
    }

    private UISprite Sprite(string childName)
    {
        return Utils.FindInChildren<UISprite>(this, childName);
    }

    private void EnableMedalButtons(bool enable)
    {
        serviceStarButton.enabled = enable;
        serviceCrossButton.enabled = enable;
        soldierMedalButton.enabled = enable;
    }

    // Rolls the label from 0 to value, then goes on once.
    private void Count(UILabel label, int value, TextCounter.EndTextCountingEvent next)
    {
        TextCounter counter = label.GetComponent<TextCounter>();
        TextCounter.EndTextCountingEvent once = null;
        once = delegate
        {
            // The handler removes itself before calling next, so a counter used again later does
            // not repeat an old step. It is declared as null first so the lambda can refer to
            // itself.
            counter.EndTextCounting -= once;
            next();
        };
        counter.EndTextCounting += once;
        counter.StartCounting(0, value, countingTime);
    }

    private void ShowDoubledMoney()
    {
        _buyButton.gameObject.SetActive(false);
        _goldBonus.enabled = true;
        _x2.enabled = true;
        // The label is set directly, without counting, to twice the base amount.
        _moneyWonLabel.text = (_moneyWon * 2).ToString();
    }

    private void ShowMedal(AbstractValbezoPopup popup, ScoreManager.EMedal medal, bool won, string callback)
    {
        StaticGameData.MapInfo mapInfo = StaticGameData.mapInfoByMapName[Application.loadedLevelName];
        // The goals array is indexed by (int)medal, so its order must match the values of
        // ScoreManager.EMedal.
        int[] goals = { mapInfo.serviceCrossAmount, mapInfo.serviceStarAmount, mapInfo.soldierMedalAmount };
        // The args follow PopupMedalBFF.ShowPopup: the medal name, won, target, method name and
        // goal text. With no callback the target is null, so OK sends no message.
        NotificationsManager.AddPopup(popup, null, new object[] { medal.ToString(), won, callback != null ? gameObject : null, callback, string.Format(Localization.Get("T_GOAL_" + medal), goals[(int)medal]) });
    }

    private void ShowThen(AbstractValbezoPopup popup, System.Action next, object[] args = null)
    {
        System.Action once = null;
        once = delegate
        {
            // The handler removes itself on the first dismiss, so a popup shown again later does
            // not rerun this step.
            popup.OnDismiss -= once;
            next();
        };
        popup.OnDismiss += once;
        NotificationsManager.AddPopup(popup, null, args);
    }

    // A character introduces the weapon once it can be bought.
    private void ShowCharacterOnce(AbstractValbezoPopup popup, string weaponName, System.Action next)
    {
        string seenKey = "CharacterSeen_" + weaponName;
        Valbezo.ShopItem weapon = (Valbezo.ShopItem)Valbezo.Shop.kShopData[weaponName];
        // The popup is skipped if it was seen before, if the weapon is owned, or if its
        // dependencies are not met. The key looks like "CharacterSeen_machinegun".
        if (PlayerPrefs.GetInt(seenKey, 0) == 1 || weapon.OwnedCount > 0 || !weapon.DependenciesSatisfied())
        {
            next();
            return;
        }
        // The key is saved before showing, so the character appears only once even if the chain
        // restarts.
        PlayerPrefs.SetInt(seenKey, 1);
        ShowThen(popup, next);
    }
}
