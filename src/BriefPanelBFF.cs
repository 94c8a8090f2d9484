/*
 * Mission briefing panel. It holds references to the medal, text and armor tutorial popups and to
 * the play, surrender, continue and difficulty buttons. It also holds the labels for map, high
 * score and mission text, three medal sprite pairs and their won flags. Its handlers cover the
 * easy and hard choices, medal taps, starting the game, going back, switching tabs and returning
 * from the armor purchase.
 */
using UnityEngine;

public class BriefPanelBFF : MonoBehaviour
{
	public AbstractValbezoPopup medalPopup;
	public AbstractValbezoPopup simpleTextPopup;
	public AbstractValbezoPopup armorTutoPopup;
	public UIButton playButton;
	public GameObject surrenderButton;
	public GameObject continueButton;
	public GameObject easyButton;
	public GameObject hardButton;
	public UILabel mapTitle;
	public UILabel highScoreCount;
	public UILabel missionTitle;
	public UILabel missionGoal;
	public UILabel missionDesc;

	[SerializeField]
	private UIPanel _armorTutoArrow;

	/// <summary>
	/// Each medal has a normal sprite, a "No" variant and a flag recording whether it was won.
	/// </summary>
	private int _medalCount;
	private UISlicedSprite _serviceCross;
	private UISlicedSprite _serviceCrossNo;
	private UISlicedSprite _serviceStar;
	private UISlicedSprite _serviceStarNo;
	private UISlicedSprite _soldierMedal;
	private UISlicedSprite _soldierMedalNo;
	private bool _serviceStarWon;
	private bool _serviceCrossWon;
	private bool _soldierMedalWon;

	private void onSwitchFinished()
	{
		if (GameData.GetInstance().displayTutoUpgradingTank)
		{
			PopupArmorPurchase.fakeBrief = this;
			_armorTutoArrow.gameObject.SetActive(true);
			playButton.isEnabled = false;
			NotificationsManager.AddPopup(armorTutoPopup, null, null);
		}
		// The menu tutorial lives in the menus; a mission shows the brief without it.
		if (TutoMenuManagerBFF.Instance != null)
		{
			TutoMenuManagerBFF.Instance.DisplayTuto(TutoMenuManagerBFF.ETuto.E_BRIEF);
		}
	}

	private void onSwitchMiddle()
	{
		Init();
		string map = MissionVariables.Instance.nextMap;
		hardButton.SetActive(PlayerProfile.Instance.IsHardModeUnlocked(map));
		OnEasyClick();
		// Shown in a mission, the brief offers to surrender or go on instead of playing.
		bool inMission = Application.loadedLevelName == map;
		surrenderButton.SetActive(inMission);
		continueButton.SetActive(inMission);
		playButton.gameObject.SetActive(!inMission);
		Valbezo.Analytics.Instance.SendView("menu/briefMenu");
	}

	private void OnDisable()
	{
		_armorTutoArrow.gameObject.SetActive(false);
		if (TutoMenuManagerBFF.Instance != null)
		{
			TutoMenuManagerBFF.Instance.HideTuto(TutoMenuManagerBFF.ETuto.E_BRIEF);
		}
	}

	private void Init()
	{
		if (_serviceCross != null)
		{
			return;
		}
		_serviceCross = Utils.FindInChildren<UISlicedSprite>(this, "ServiceCross");
		_serviceCrossNo = Utils.FindInChildren<UISlicedSprite>(this, "ServiceCrossNo");
		_serviceStar = Utils.FindInChildren<UISlicedSprite>(this, "ServiceStar");
		_serviceStarNo = Utils.FindInChildren<UISlicedSprite>(this, "ServiceStarNo");
		_soldierMedal = Utils.FindInChildren<UISlicedSprite>(this, "SoldierMedal");
		_soldierMedalNo = Utils.FindInChildren<UISlicedSprite>(this, "SoldierMedalNo");
	}

	public void HasExitedArmorPurchase()
	{
		PopupArmorPurchase.fakeBrief = null;
		GameData.GetInstance().displayTutoUpgradingTank = false;
		_armorTutoArrow.gameObject.SetActive(false);
		playButton.isEnabled = true;
	}

	public void SetAlreadyWonMedal(ScoreManager.EMedal medal, bool won)
	{
		Init();
		Utils.SetMedalFlag(medal, won, ref _serviceCrossWon, ref _serviceStarWon, ref _soldierMedalWon);
		Utils.ShowMedals(new UISprite[] { _serviceCross, _serviceStar, _soldierMedal }, new UISprite[] { _serviceCrossNo, _serviceStarNo, _soldierMedalNo }, new bool[] { _serviceCrossWon, _serviceStarWon, _soldierMedalWon });
		_medalCount = (_serviceCrossWon ? 1 : 0) + (_serviceStarWon ? 1 : 0) + (_soldierMedalWon ? 1 : 0);
	}

	private void SwitchTab()
	{
	}

	public void OnEasyClick()
	{
		SetDifficulty(WaveManager.EMission.E_MISSION_EASY);
	}

	public void OnHardClick()
	{
		SetDifficulty(WaveManager.EMission.E_MISSION_HARD);
	}

	public void OnServiceCrossClick()
	{
		ShowMedal(ScoreManager.EMedal.E_MEDAL_SERVICE_CROSS, _serviceCrossWon, StaticGameData.mapInfoByMapName[MissionVariables.Instance.nextMap].serviceCrossAmount);
	}

	public void OnServiceStarClick()
	{
		ShowMedal(ScoreManager.EMedal.E_MEDAL_SERVICE_STAR, _serviceStarWon, StaticGameData.mapInfoByMapName[MissionVariables.Instance.nextMap].serviceStarAmount);
	}

	public void OnSoldierMedalClick()
	{
		ShowMedal(ScoreManager.EMedal.E_MEDAL_SOLDIER_MEDAL, _soldierMedalWon, StaticGameData.mapInfoByMapName[MissionVariables.Instance.nextMap].soldierMedalAmount);
	}

	public void onStartGame()
	{
		LoadingSceneManager.StartLoadingLevel(MissionVariables.Instance.nextMap);
	}

	private void OnBackClick()
	{
		NavigationManager.LaunchSwitchStatic(NavigationManager.CurrentScreen, NavigationManager.PreviousScreen, ETransitionType.Movement);
	}

	// The chosen difficulty's button is greyed; the other one can be picked.
	private void SetDifficulty(WaveManager.EMission mission)
	{
		MissionVariables.Instance.nextMission = mission;
		easyButton.GetComponent<UIButton>().isEnabled = mission != WaveManager.EMission.E_MISSION_EASY;
		hardButton.GetComponent<UIButton>().isEnabled = mission != WaveManager.EMission.E_MISSION_HARD;
	}

	private void ShowMedal(ScoreManager.EMedal medal, bool won, int goal)
	{
		NotificationsManager.AddPopup(medalPopup, null, new object[] { medal.ToString(), won, null, null, string.Format(Localization.Get("T_GOAL_" + medal), goal) });
	}
}
