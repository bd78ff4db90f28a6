/*
 * Gender values; Unknown comes first, so it is the default value.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enum used to indicate a user’s gender.
    /// </summary>
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
