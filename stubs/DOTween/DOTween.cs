// Stand-in for DOTween: the scripts only import its namespace, so one type makes the import resolve.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
