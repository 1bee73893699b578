// Stand-in for Microsoft.Xna.Framework.GamerServices, which MonoGame does not have: the console's
// sign-in, Guide and marketplace services. Here nobody is signed in and the game is never bought:
// IsTrialMode answers true. Only a test's own call signs a gamer in or leaves trial mode.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Registered with the game as the gamer services require; it has nothing to run here.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public class GamerPrivileges
    {
        public bool AllowOnlineSessions { get; set; }
        public bool AllowPurchaseContent { get; }
    }

    public class SignedInGamer
    {
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        public SignedInGamer(string gamertag, PlayerIndex playerIndex)
        {
            Gamertag = gamertag;
            PlayerIndex = playerIndex;
            Privileges = new GamerPrivileges();
        }

        public string Gamertag { get; private set; }
        public PlayerIndex PlayerIndex { get; private set; }
        public bool IsGuest { get; }
        public bool IsSignedInToLive { get; set; }
        public GamerPrivileges Privileges { get; private set; }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; }
    }

    /// <summary>
    /// The gamers signed in on each controller, null where nobody is.
    /// </summary>
    public class SignedInGamerCollection
    {
        private SignedInGamer[] gamers = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
            set { gamers[(int)index] = value; }
        }
    }

    public abstract class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    /// <summary>
    /// The system's overlay: never on screen, with no marketplace or sign-in to show.
    /// </summary>
    public static class Guide
    {
        public static bool IsTrialMode { get; set; } = true;

        public static bool IsVisible
        {
            get { return false; }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }
    }
}
