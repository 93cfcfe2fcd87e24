/*
 * Base for requests that may carry a device id. The id is appended as deviceId only when it is
 * neither null nor empty, and the string then goes on to AStoreRequestArgs.
 */
namespace Evvinor.Plugin.AStore.Controllers
{
    public class AStoreDeviceInfoRequstArgs : AStoreRequestArgs
    {
        #region Private Field
        private string _deviceId;
        #endregion

        #region Property
        /// <summary>
        /// 기기를 식별하기 위해 사용하는 값, 현재는 MEID 값이지만 (2011,10,17), 향후 변경될 수 있다. (예 : imei)
        /// </summary>
        public string DeviceId
        {
            get { return _deviceId; }
            set { _deviceId = value; }
        }
        #endregion

        /// <summary>
        /// Derived classes that call no base constructor run this one, so their deviceId is omitted
        /// until DeviceId is set.
        /// </summary>
        public AStoreDeviceInfoRequstArgs()
        {
            DeviceId = string.Empty;
        }

        public AStoreDeviceInfoRequstArgs(string deviceId)
        {
            DeviceId = deviceId;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            string requestUri = string.Empty;
            // Example: "a" stays "a" with no id, and becomes "a&deviceId=D1" with id "D1".
            if (string.IsNullOrEmpty(DeviceId))
            {
                requestUri = args;
            }
            else
            {
                requestUri = string.Format("{0}&{1}={2}", args, "deviceId", DeviceId);
            }

            return base.GenerateArgumentStrings(requestUri);
        }
    }
}
