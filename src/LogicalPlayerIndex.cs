namespace Every_Other_Shooter
{
    /// <summary>
    /// Enum describes the types of player index available. Used
    /// when getting keyboard and gamepad input.
    /// </summary>
    public enum LogicalPlayerIndex
    {
        /// <summary>
        /// First member, so One is the default value.
        /// </summary>
        One,
        Two,
        Three,
        Four
    }
}
