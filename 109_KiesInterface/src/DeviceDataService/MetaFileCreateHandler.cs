/*
 * Callback type that ISystemMetadata's metafile requests share: a response code, body bytes and an
 * action type.
 */
namespace Kies.Interface.DeviceDataService
{
    public delegate void MetaFileCreateHandler(long response, byte[] body, uint actionType);
}
