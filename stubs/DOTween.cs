// Stand-in for DOTween (tweening library): the game's files only say `using DG.Tweening;` and call
// nothing from it, so this gives the namespace one empty type and nothing else.
namespace DG.Tweening
{
    public static class DOTweenPlaceholder { }
}
