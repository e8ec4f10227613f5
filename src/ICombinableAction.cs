/// <summary>
/// Lets an action test whether another action can be combined with it, and then combine them.
/// </summary>
public interface ICombinableAction
{
    bool IsDebugAction {get;}
    bool CanCombineWithAction(ICombinableAction action);
    void CombineWithAction(ICombinableAction action);
}
