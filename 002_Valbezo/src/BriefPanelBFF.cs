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
	}

	private void onSwitchMiddle()
	{
	}

	private void OnDisable()
	{
	}

	private void Init()
	{
	}

	public void HasExitedArmorPurchase()
	{
	}

	public void SetAlreadyWonMedal(ScoreManager.EMedal medal, bool won)
	{
	}

	private void SwitchTab()
	{
	}

	public void OnEasyClick()
	{
	}

	public void OnHardClick()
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

	public void onStartGame()
	{
	}

	private void OnBackClick()
	{
	}
}
