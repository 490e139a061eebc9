/*
 * Enumerates gender values, with Unknown as the first and therefore default member.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
