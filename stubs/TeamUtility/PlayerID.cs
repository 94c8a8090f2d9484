// Stand-in for the TeamUtility input manager (TeamUtility.IO): the game names the namespace only.
namespace TeamUtility.IO
{
    public enum PlayerID
    {
        One,
        Two,
        Three,
        Four,
    }
}
