// Stand-in for CodeStage Anti-Cheat Toolkit: src imports CodeStage.AntiCheat.ObscuredTypes and uses nothing from it.
namespace CodeStage.AntiCheat.ObscuredTypes
{
}
