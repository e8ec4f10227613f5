using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common.Server;
using Dranera.PocketTroopers.Sandbox;
using Dranera.Unity.Common.Core;

/// <summary>
/// Gets from the server the soldiers that the player's friends, in the connected social networks,
/// offer as reinforcement for the battle, and tells when one of them has joined the player's squad.
/// </summary>
public sealed class FriendsBattleHelpManager
{
    private readonly SocialConnections socialConnections;
    private readonly ISocialConnectionComponent socialConnectionComponent;
    private readonly BattleSquad playerSquad;

    private readonly List<FriendSoldierHelp> friendsHelp = new List<FriendSoldierHelp>();

    public FriendsBattleHelpManager(SocialConnections socialConnections, ISocialConnectionComponent socialConnectionComponent, BattleSquad playerSquad)
    {
        this.socialConnections = socialConnections;
        this.socialConnectionComponent = socialConnectionComponent;
        this.playerSquad = playerSquad;
    }

    /// <summary>
    /// Raised when the friends' offered soldiers have been received.
    /// </summary>
    public event Action<FriendsSoldiersHelpReceivedEventArgs> FriendsHelpReceived;

    /// <summary>
    /// Raised when a friend's soldier has joined the player's squad.
    /// </summary>
    public event Action<FriendReinforcementArrivedEventArgs> ReinforcementArrived;

    /// <summary>
    /// Gets the soldiers received last.
    /// </summary>
    public IEnumerable<FriendSoldierHelp> FriendsHelp
    {
        get { return friendsHelp; }
    }

    /// <summary>
    /// Asks the server for the soldiers that friends in the connected networks offer.
    /// </summary>
    public void LoadFriendsHelp()
    {
        var connectedNetworks = socialConnections
            .Where(connection => connection.IsConnected)
            .Select(connection => connection.SocialNetworkInfo.Name)
            .ToList();

        IAsyncOperation<FriendsAvailableSoldiersReceivedEventArgs> operation = socialConnectionComponent.GetFriendsSoldiersHelp(connectedNetworks);
        operation.Succeeded += Operation_Succeeded;
        operation.Send();
    }

    private void Operation_Succeeded(FriendsAvailableSoldiersReceivedEventArgs e)
    {
        foreach (var help in friendsHelp)
        {
            help.HelpApplied -= FriendHelp_HelpApplied;
        }

        friendsHelp.Clear();
        foreach (var data in e.AvailableSoldiers)
        {
            var help = new FriendSoldierHelp(socialConnections, socialConnectionComponent, playerSquad, data);
            help.HelpApplied += FriendHelp_HelpApplied;
            friendsHelp.Add(help);
        }

        var handler = FriendsHelpReceived;
        if (handler != null)
        {
            handler(new FriendsSoldiersHelpReceivedEventArgs(friendsHelp.ToArray()));
        }
    }

    private void FriendHelp_HelpApplied(FriendReinforcementArrivedEventArgs e)
    {
        var handler = ReinforcementArrived;
        if (handler != null)
        {
            handler(e);
        }
    }
}
