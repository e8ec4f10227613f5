/// <summary>
/// Acquires a product by joining a social network group and reports the result. StartAcquiring
/// attaches three handlers before calling Join. The joined event reports success, while a join
/// failure or a login completing in the meantime reports failure. Every handler detaches all three
/// before reporting, so only the first outcome counts and later events are ignored.
/// </summary>
public sealed class JoinGroupProductAcquiringFlow : ShopProductAcquiringFlow
{
    private readonly AuthorizationController authorizationController;
    private readonly SocialNetworkGroup group;

    public JoinGroupProductAcquiringFlow(AuthorizationController authorizationController, SocialNetworkGroup group)
    {
        this.authorizationController = authorizationController;
        this.group = group;
    }

    public override void StartAcquiring()
    {
        AddEventHandlers();
        group.Join();
    }

    private void AddEventHandlers()
    {
        group.Joined += Group_Joined;
        group.JoinFailed += Group_JoinFailed;
        authorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
    }

    private void RemoveEventHandlers()
    {
        group.Joined -= Group_Joined;
        group.JoinFailed -= Group_JoinFailed;
        authorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;
    }

    private void Group_Joined(string groupId)
    {
        RemoveEventHandlers();
        OnAcquireSucceeded();
    }

    private void Group_JoinFailed()
    {
        RemoveEventHandlers();
        OnAcquireFailed();
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        RemoveEventHandlers();
        OnAcquireFailed();
    }
}
