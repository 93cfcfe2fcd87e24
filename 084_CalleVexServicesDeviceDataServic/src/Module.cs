/*
 * Registers a new DeviceDataService as the IDeviceDataService when the module initializes, and
 * calls ServiceManager.DeInitialize when it is torn down. Both DeInitialize overloads behave the
 * same way, and the bConnectionClose flag is not read.
 */
using CalleVex.Common;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;


namespace CalleVex.Services.DeviceDataServiceImpl
{
    public class Module : IModule
    {
        #region Constructor
        /// <summary>
        /// Constructor of Module
        /// </summary>
        public Module()
        {
        }
        #endregion

        #region Initialize/DeInitialize
        /// <summary>
        /// Initializes the module.
        /// </summary>
        public void Initialize()
        {
            ServiceManager.Register<IDeviceDataService>(new DeviceDataService());
        }
        /// <summary>
        /// UnInitializes the module.
        /// </summary>
        public void DeInitialize()
        {
            ServiceManager.DeInitialize();
        }

        public void DeInitialize(bool bConnectionClose)
        {
            ServiceManager.DeInitialize();
        }

        #endregion
    }
}
