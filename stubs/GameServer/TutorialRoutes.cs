// Stand-in for the game server: the tutorial progress path.
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Communication;

namespace GameServer
{
    /// <summary>
    /// PUT /api/players/tutorial/updateprogress/{partName}: adds the completed (or skipped) tutorial part to the
    /// account's progress, which the next login hands back in the player.
    /// </summary>
    public static class TutorialRoutes
    {
        public static void Register(GameServerHost host)
        {
            host.Routes.Add("PUT", "/api/players/tutorial/updateprogress/{partName}", request => UpdateProgress(host.State, request));
        }

        private static ServerResponse UpdateProgress(ServerState state, ServerRequest request)
        {
            return state.Authorized(request, account =>
            {
                var progress = account.Player.TutorialProgress ?? (account.Player.TutorialProgress = new List<string>());
                var partName = Uri.UnescapeDataString(request.RouteValues["partName"]);
                if (!progress.Contains(partName))
                {
                    progress.Add(partName);
                }

                return ServerResponse.Ok<object>(null);
            });
        }
    }
}
