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

    private int _bunkerStatusCount;
    private int _enemiesCount;
    private int _scoreCount;
    private UILabel _highScoreTitleLabel;
    private UILabel _highScoreCountLabel;

    private int _highScoreCount;
    private UILabel _timeTitleD;
    private UILabel _timeCountD;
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

    /// <summary>
    /// The public properties below only have setters and cannot be read back.
    /// </summary>
    public UILabel MissionTitle
    {
        set
        {
        }
    }

    public UIButton ShareButton
    {
        set
        {
        }
    }

    public UILabel MissionDifficulty
    {
        set
        {
        }
    }

    public int BunkerStatusCount
    {
        set
        {
        }
    }

    public int BunkerStatusGoal
    {
        set
        {
        }
    }

    public int EnemiesGoal
    {
        set
        {
        }
    }

    public int ScoreGoal
    {
        set
        {
        }
    }

    public int EnemiesCount
    {
        set
        {
        }
    }

    public int HighScoreCount
    {
        set
        {
        }
    }

    public bool isHighScore
    {
        set
        {
        }
    }

    public int MoneyWon
    {
        set
        {
        }
    }

    public int ScoreCount
    {
        set
        {
        }
    }

    public string TimeCount
    {
        set
        {
        }
    }

    private void Start()
    {
    }

    public void Init()
    {
    }

    private void OnDisable()
    {
    }

    public void setWinState(bool victory)
    {
    }

    public void ActOnShareButton()
    {
    }

    public void JustWonMedal(ScoreManager.EMedal medal, bool won)
    {
    }

    public void SetAlreadyWonMedal(ScoreManager.EMedal medal, bool won)
    {
    }

    public void SetWarGoodyEarned(bool won, int collectionIndex, int warGoodyIndex)
    {
    }

    public void StartMenuAnimation()
    {
    }

    /// <summary>
    /// Each Display...Popup method is paired with an On...OkClick handler.
    /// </summary>
    private void DisplayBernardLaGachettePopup()
    {
    }

    private void OnBernardLaGachettePopupOkClick()
    {
    }

    private void DisplayDedeLaBraisePopup()
    {
    }

    private void OnDedeLaBraisePopupOkClick()
    {
    }

    private void DisplayWarGoodyPopup()
    {
    }

    private void OnWarGoodyPopupOkClick()
    {
    }

    private void StartCountingBunkerStatus()
    {
    }

    private void OnBuyCoinsDoubler(Valbezo.ShopItem item, int count)
    {
    }

    private void InitCoinsDoubler()
    {
    }

    private void DisplaySoldierMedalWonPopup()
    {
    }

    private void OnSoldierMedalPopupOkClick()
    {
    }

    private void StartCountingEnemies()
    {
    }

    private void DisplayServiceCrossWonPopup()
    {
    }

    private void OnServiceCrosslPopupOkClick()
    {
    }

    private void StartCountingScore()
    {
    }

    private void OnServiceStarlPopupOkClick()
    {
    }

    private void DisplayServiceStarWonPopup()
    {
    }

    public void OnServiceCrossClick()
    {
    }

    public void OnServiceStarClick()
    {
    }

    public void OnSoldierMedalClick()
    {
    }

    private void DisplayMoneyWon()
    {
    }

    private void AnimateTopBannerXp()
    {
    }

    private void EnableButtons(bool enable)
    {
    }

    private void FinishedTopBannerXpAnimation()
    {
    }

    private void FinishedAnimation()
    {
    }

    private void Update()
    {
    }

    private void OnShareScoreClick()
    {
    }

    private void OnActionClick()
    {
        // A tutorial mission's result screen hands on to its tutorial (its conclusion scene).
        if (InGameScene.Instance.TutoManagerInstance != null)
        {
            InGameScene.Instance.TutoManagerInstance.ResultScreenAction();
        }
    }

    private void ToMenuClick()
    {
    }
}
