/*
 * Fills five labels with the player profile's lifetime totals: time through TimeFormatter, score,
 * kills and dollars as plain numbers, and progression through PercentageFormatter.
 */
using UnityEngine;

public class TotalStatsBFF : MonoBehaviour
{
    [SerializeField]
    private UILabel _totalTimePlayed;
    [SerializeField]
    private UILabel _totalScore;
    [SerializeField]
    private UILabel _totalSoldiersKilled;
    [SerializeField]
    private UILabel _dollarWon;
    [SerializeField]
    private UILabel _progression;

    /// <summary>
    /// Start runs once per object, so the labels keep the values read at that moment.
    /// </summary>
    private void Start()
    {
        PlayerProfile profile = PlayerProfile.Instance;
        _totalTimePlayed.text = new TextCounter.TimeFormatter().Format(profile.Total(PlayerProfile.kTotalTimePlayedKey));
        _totalScore.text = profile.Total(PlayerProfile.kTotalScoreKey).ToString();
        _totalSoldiersKilled.text = profile.Total(PlayerProfile.kTotalKillsKey).ToString();
        _dollarWon.text = profile.Total(PlayerProfile.kTotalDollarsKey).ToString();
        _progression.text = new TextCounter.PercentageFormatter().Format(profile.ProgressionPercent);
    }
}
