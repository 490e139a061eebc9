/*
 * Internal contract for ad settings: registering a test device ID and setting a URL prefix.
 */
namespace AudienceNetwork.Utility
{
    internal interface IAdSettingsBridge
    {
        void addTestDevice(string deviceID);
        void setUrlPrefix(string urlPrefix);
    }
}
