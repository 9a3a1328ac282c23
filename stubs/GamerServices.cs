// Stand-in for Xbox LIVE (Microsoft.Xna.Framework.GamerServices): the guide, sign-in and
// marketplace of the Xbox 360, which MonoGame does not have. Nobody is ever signed in, the
// guide is never shown, nothing can be bought, and the game always runs as the trial.
// Only a test's own call may switch the trial off (Guide.SimulateTrialMode).
using System;
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>
        /// Trial (unpaid) until a test switches it off; no game code, setting or file sets it
        /// </summary>
        public static bool SimulateTrialMode = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        public static bool IsVisible
        {
            get { return false; }
        }

        // there is no marketplace here: nothing is shown and nothing is bought
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        // there is no sign-in here: nobody gets signed in
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }
    }

    public class GuideAlreadyVisibleException : Exception
    {
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent
        {
            get { return false; }
        }
    }

    public class SignedInGamer
    {
        public PlayerIndex PlayerIndex;
        public GamerPrivileges Privileges = new GamerPrivileges();
    }

    public class SignedInGamerCollection
    {
        // nobody is signed in on any pad
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    public static class Gamer
    {
        public static SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();
    }
}
