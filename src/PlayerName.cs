/*
 * Tracks the player's display name and rename count and sends validate and rename requests through
 * the player component. Replies arrive in Succeeded handlers. A validation reply is re-raised as
 * Validated. A rename reply sets the balances returned by the server, bumps the rename count and
 * raises Changed.
 */
using System;
using Dranera.PocketTroopers.Common;
using Dranera.Unity.Common.Core;

public sealed class PlayerName
{
    private readonly IPlayerComponent playerComponent;

    private readonly GameConfigProvider cfg;

    private PlayerResources resources;

    /// <summary>
    /// Number of renames already done; it selects the price of the next rename.
    /// </summary>
    private int renamesCount;

    public PlayerName(
        PlayerResources resources, 
        IPlayerComponent playerComponent, 
        string name, 
        int renamesCount, 
        GameConfigProvider cfg)
    {
        this.resources = resources;
        this.playerComponent = playerComponent;
        this.cfg = cfg;
        this.renamesCount = renamesCount;
        this.Value = name;
    }

    public event Action<NameValidatedEventArgs> Validated;

    public event Action Changed;

    public string Value { get; private set; }

    /// <summary>
    /// The price of the next rename, not the last one. With renamesCount 2, the configuration is
    /// asked for rename number 3.
    /// </summary>
    public Money NameChangePrice
    {
        get
        {
            return this.cfg.GetPlayerRenamePrice(this.renamesCount + 1);
        }
    }

    /// <summary>
    /// Raises Changed on every call, even when the name and count are unchanged; Player.Update
    /// calls this on each profile load.
    /// </summary>
    public void Update(string name, int renamesCount)
    {
        this.renamesCount = renamesCount;
        this.Value = name;
        this.OnChanged();
    }

    /// <summary>
    /// Nothing is stored locally; the outcome arrives only through the Validated event.
    /// </summary>
    public void Validate(string name)
    {
        var operation = this.playerComponent.ValidateName(name);
        operation.Succeeded += this.NameValidation_Succeeded;
        operation.Send();
    }

    public void Change(string name)
    {
        var operation = this.playerComponent.ChangeName(name);
        operation.Succeeded += this.NameChange_Succeeded;
        operation.Send();
    }

    private void NameValidation_Succeeded(ValidateNameResult checkResult)
    {
        var args = new NameValidatedEventArgs(checkResult.IsValid, checkResult.ResultName);
        this.OnValidated(args);
    }

    private void NameChange_Succeeded(PlayerNameChangedEventArgs e)
    {
        this.resources.SetResources(e.Money, e.SkillPoints);
        // The count is incremented locally rather than read from the reply, so NameChangePrice
        // moves to the next tier right away.
        this.Update(e.Name, this.renamesCount + 1);
    }

    private void OnValidated(NameValidatedEventArgs e)
    {
        var handler = this.Validated;

        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnChanged()
    {
        var handler = this.Changed;

        if (handler != null)
        {
            handler();
        }
    }
}
