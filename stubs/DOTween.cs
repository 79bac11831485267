// Stand-in for the DOTween library: the game only names the namespace DG.Tweening, which needs one type to exist.
namespace DG.Tweening
{
    internal static class DOTweenNamespace
    {
    }
}
