// Stand-in for DOTween: src imports DG.Tweening and uses nothing from it.
namespace DG.Tweening
{
}
