using UnityEngine;

/// <summary>
/// Totals screen. The labels come from the Inspector.
/// </summary>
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
    /// Unity calls Start once per instance. Re-enabling the object does not call it again.
    /// </summary>
    private void Start()
    {
    }
}
