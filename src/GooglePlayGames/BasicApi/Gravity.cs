namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Gravity.
    /// Follows the semantics of Android's Gravity constants,
    /// including deprecations in newer SDKs.
    /// </summary>
    public enum Gravity
    {
        /// <summary>
        /// Values are not sequential. Each matches its Android Gravity constant.
        /// </summary>
        TOP = 48,
        BOTTOM = 80,
        LEFT = 3,
        RIGHT = 5,
        CENTER_HORIZONTAL = 1
    }
}
