using Microsoft.Xna.Framework;

namespace Every_Other_Shooter
{
    /// <summary>
    /// Maps each logical player onto the gamepad that plays it
    /// </summary>
    public static class LogicalPlayer
    {
        /// <summary>
        /// Defaults to the identity mapping, so logical player one reads gamepad one until
        /// reassigned.
        /// </summary>
        private static PlayerIndex[] playerIndices =
            { PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four };

        /// <summary>
        /// The enum value is used as the array index, so only values 0 to 3 are valid.
        /// </summary>
        public static PlayerIndex GetPlayerIndex(LogicalPlayerIndex player)
        {
            return playerIndices[(int)player];
        }

        public static void SetPlayerIndex(LogicalPlayerIndex player, PlayerIndex index)
        {
            playerIndices[(int)player] = index;
        }
    }
}
