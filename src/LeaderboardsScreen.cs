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

    // The rows of the page read last.
    private System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, long>> _pageRows;

    // The loading mark exists before the screen is first shown.
    void Awake()
    {
        _loading = new GameObject("Loading");
        _loading.transform.parent = transform;
        _loading.SetActive(false);
    }

    /// <summary>
    /// Paging is one-based, since the first page to load starts at 1; pageSize holds the page size,
    /// 20.
    /// </summary>
    private int nextPageToLoad = 1;
    private int pageSize = 20;

    /// <summary>
    /// Starts at the enum value numbered zero until code assigns another.
    /// </summary>
    Valbezo.ELeaderboardsBFF _leaderboard;

    void OnGameCenterResult(Valbezo.EUserGameCenterResult result)
    {
        showLoading(false);
        if (result != EUserGameCenterResult.UGCR_OK)
        {
            _Title.text = Localization.Get("T_LEADERBOARD_ERROR");
            return;
        }
        // One row a player: rank, name, score.
        for (int i = 0; i < _pageRows.Count; i++)
        {
            GameObject row = (GameObject)Instantiate(_LeaderboardsMenuPrefab);
            row.transform.parent = _UIGrid.transform;
            UILabel[] labels = row.GetComponentsInChildren<UILabel>(true);
            labels[0].text = ((nextPageToLoad - 1) * pageSize + i + 1).ToString();
            labels[1].text = _pageRows[i].Key;
            labels[2].text = _pageRows[i].Value.ToString();
        }
        _UIGrid.Reposition();
    }
    #endregion

    public void setTitle(Valbezo.ELeaderboardsBFF leaderboard)
    {
        _leaderboard = leaderboard;
        _Title.text = Localization.Get("T_LEADERBOARD_" + leaderboard.ToString().ToUpper());
    }

    void updateDatas()
    {
        showLoading(true);
        UserGameCenter.Instance.ReadLeaderboard((uint)_leaderboard, (uint)((nextPageToLoad - 1) * pageSize + 1), (uint)pageSize, rows =>
        {
            _pageRows = rows;
            OnGameCenterResult(EUserGameCenterResult.UGCR_OK);
        });
    }

    void showLoading(bool show)
    {
        _loading.SetActive(show);
    }

    void loadMoreDatas()
    {
        nextPageToLoad++;
        updateDatas();
    }

    // -------- EVENTS ------------




    void ChangeLeaderboard(Valbezo.ELeaderboardsBFF leaderboard)
    {
        setTitle(leaderboard);
        foreach (Transform row in _UIGrid.transform)
        {
            Destroy(row.gameObject);
        }
        nextPageToLoad = 1;
        updateDatas();
    }

    void OnOpenLeaderboardCampaign()
    {
        ChangeLeaderboard(ELeaderboardsBFF.Campaign);
    }

    void OnOpenLeaderboardElite()
    {
        ChangeLeaderboard(ELeaderboardsBFF.Elite);
    }


    void OnOpenLeaderboardSurvival()
    {
        ChangeLeaderboard(ELeaderboardsBFF.Survival);
    }

    // This function is here because I didn't find a way to have a signal from animation on iphone
    void onSwitchMiddle()
    {
        ChangeLeaderboard(_leaderboard);
        Analytics.Instance.SendView("menu/leaderboardsMenu");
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
