// Stands in for DOTween's entry class (namespace DG.Tweening). The game only imports the
// namespace (BattleUIFrame.cs) and calls no tween, so this class only makes the namespace exist.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
