// Stand-in for the game server: puts every path group's routes into the route table.
namespace GameServer
{
    /// <summary>
    /// The path groups the server answers. A later path group is a class with a Register(GameServerHost)
    /// method that adds its routes, listed here.
    /// </summary>
    public static class ServerRoutes
    {
        public static void Register(GameServerHost host)
        {
            StartupRoutes.Register(host);
            AccountRoutes.Register(host);
            SocialRoutes.Register(host);
            ArmyRoutes.Register(host);
            BattleRoutes.Register(host);
            MissionRoutes.Register(host);
            TutorialRoutes.Register(host);
            BundleStorageRoutes.Register(host);
            SkillRoutes.Register(host);
            BaseRoutes.Register(host);
            ShopRoutes.Register(host);
            FriendHelpRoutes.Register(host);
        }
    }
}
