/*
 * Holds the state for a paged leaderboard screen. It keeps a row prefab, a sliding panel, a title
 * label, a grid and a loading object. The board shown is selected by a Valbezo.ELeaderboardsBFF
 * value. Separate handlers exist for the campaign, elite and survival boards, and
 * OnGameCenterResult receives the Game Center outcome.
 */
using System.Linq;
using Valbezo;
using UnityEngine;

public class LeaderboardsScreen : MonoBehaviour
{
    #region General

    [SerializeField]
    private GameObject _LeaderboardsMenuPrefab;

    [SerializeField]
    private GameObject _SlidingPanel;

    [SerializeField]
    private UILabel _Title;

    [SerializeField]
    private UIGrid _UIGrid;

    private GameObject _loading;

    /// <summary>
    /// Paging is one-based, since the first page to load starts at 1; iSize holds the page size,
    /// 20.
    /// </summary>
    private int nextPageToLoad = 1;
    private int iSize = 20;

    /// <summary>
    /// Starts at the enum value numbered zero until code assigns another.
    /// </summary>
    Valbezo.ELeaderboardsBFF _difficulty;

    void OnGameCenterResult(Valbezo.EUserGameCenterResult result)
    {
    }
    #endregion

    public void setTitle(Valbezo.ELeaderboardsBFF diff)
    {
        _difficulty = diff;
        _Title.text = Localization.Get("T_LEADERBOARD_" + diff.ToString().ToUpper());
    }

    void updateDatas()
    {
    }

    void showLoading(bool b)
    {
    }

    void loadMoreDatas()
    {
    }

    // -------- EVENTS ------------




    void ChangeLeaderboard(Valbezo.ELeaderboardsBFF newDifficulty)
    {

    }

    void OnOpenLeaderboardCampaign()
    {
    }

    void OnOpenLeaderboardElite()
    {
    }


    void OnOpenLeaderboardSurvival()
    {
    }

    // This function is here because I didn't find a way to have a signal from animation on iphone
    void onSwitchMiddle()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    // -------- EVENTS ------------
}
