/*
 * Identifies the social network service, with Twitter as 0 and Facebook as 1.
 */
namespace Kies.Plugin.StoreLib.SNS
{
    public enum SNSType
    {
        SNSTwitter = 0,
        SNSFacebook = 1,
    }
}
