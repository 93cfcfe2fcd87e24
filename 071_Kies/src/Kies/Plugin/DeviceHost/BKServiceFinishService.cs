/*
 * Configures a background batch step of type BKServiceFinish with item type "RestoreFinish". The
 * device-host constructor sets the host and then fills these fields, while the parameterless
 * constructor leaves them unset.
 */
using System;
using Kies.Interface.Framework;

namespace Kies.Plugin.DeviceHost
{
    public class BKServiceFinishService : BKContentsBatchService
    {
        public BKServiceFinishService()
        {
        }

        public BKServiceFinishService(IDeviceHost deviceHost)
            : this()
        {
            DeviceHost = deviceHost;
            InitService();
        }

        private void InitService()
        {
            Type = BatchServiceType.BKServiceFinish;
            FileName = "nothing";
            ItemType = "RestoreFinish";
            ServiceProperty = BatchServiceProperty.Background;
        }
    }
}
