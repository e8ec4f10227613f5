// Stand-in for CodeStage Anti-Cheat Toolkit: src imports CodeStage.AntiCheat.ObscuredTypes and uses nothing from it.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Holds no API: a namespace of a referenced assembly exists for the compiler only when it declares a type.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
