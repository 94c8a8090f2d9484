// Stand-in for the DOTween tweening library (DG.Tweening): the game names the namespace only.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
