// Stand-in for DOTween: src imports DG.Tweening and uses nothing from it.
namespace DG.Tweening
{
    /// <summary>
    /// Holds no API: a namespace of a referenced assembly exists for the compiler only when it declares a type.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
