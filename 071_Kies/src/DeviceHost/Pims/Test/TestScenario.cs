namespace DeviceHost.Pims.Test
{
}
