namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The position to place a “'banner'” View on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Positions ad at the top of the screen.
        /// </summary>
        Top,

        /// <summary>
        /// Positions ad at the bottom of the screen.
        /// </summary>
        Bottom,

        /// <summary>
        /// Positions ad in the upper-left corner of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Positions ad in the upper-right corner of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// Positions ad in the lower-left corner of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Positions ad in the lower-right corner of the screen.
        /// </summary>
        BottomRight,

        /// <summary>
        /// Positions ad in the center of the screen.
        /// </summary>
        Center,
    }
}
