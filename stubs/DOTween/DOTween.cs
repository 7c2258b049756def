// Stand-in for DOTween's static entry point (the package is not available here).
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
