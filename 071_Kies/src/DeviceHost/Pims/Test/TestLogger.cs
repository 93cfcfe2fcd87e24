/*
 * Declares the callback type through which a test reports one TestInfo.
 */
namespace DeviceHost.Pims.Test
{
    public delegate void TestedEventHandler(TestInfo info);
}
