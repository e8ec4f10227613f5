namespace Dranera.PocketTroopers
{
    using Dranera.PocketTroopers.Common.Configuration;

    /// <summary>
    /// Provides game context object, used for accessing the most basic runtime objects, 
    /// as a shortcut for certain cases when direct reference to object isn't avaliable.
    /// </summary>
    public static class GameContext
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes static members of the <see cref="GameContext"/> class. 
        /// Static constructor.
        /// </summary>
        static GameContext()
        {
            // The storage is created on first access to GameContext, before RunBehaviour loads its
            // configuration into it.
            GameConfigurationStorage = new GameConfigurationStorage();
        }

        #endregion

        #region Public Properties

        public static GameConfigurationStorage GameConfigurationStorage { get; private set; }

        public static ClientConfig GameConfiguration
        {
            get
            {
                return GameConfigurationStorage.Entity;
            }
        }

        public static bool IsConfigurationAvailable
        {
            get
            {
                return GameConfigurationStorage.IsReadyToUse;
            }
        }

        /// <summary>
        /// Game is null until SetGame is called from RunBehaviour, so callers running before that
        /// point see null.
        /// </summary>
        public static Game Game { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Sets the game.
        /// </summary>
        /// <param name="game">Game object.</param>
        public static void SetGame(Game game)
        {
            Game = game;
        }

        #endregion
    }
}
