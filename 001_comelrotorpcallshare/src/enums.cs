namespace com.elrotor.pc.allshare
{
    /// <summary>
    /// Device domain types
    /// </summary>
    public enum DeviceDomain { MY_DEVICE, LOCAL_NETWORK, REMOTE_NETWORK, UNKNOWN };
    /// <summary>
    /// Device types
    /// </summary>
    public enum DeviceType { DEVICE_IMAGEVIEWER, DEVICE_AVPLAYER, UNKNOWN };
    /// <summary>
    /// Error enumerations used to inform about the various API errors encountered in the application.
    /// </summary>
    public enum ERROR
    {
        /// <summary>
        /// The member order gives the numeric values, so SUCCESS is 0; reordering changes any
        /// stored or cast numbers.
        /// </summary>
        SUCCESS                  /// no error */
        ,
        OUT_OF_MEMORY            /// out of memory */
        ,
        INVALID_ARGUMENT         /// invalid arguments */
        ,
        INVALID_OBJECT           /// invalid object */
        ,
        SERVICE_NOT_CONNECTED    /// service is not connected */
        ,
        NO_RESPONSE              /// service not responding */
        ,
        BAD_RESPONSE             /// bad response from service */
        ,
        NETWORK_NOT_AVAILABLE    /// network is not available */
        ,
        INVALID_DEVICE           /// device is not available */
        ,
        FEATURE_NOT_SUPPORTED    /// feature not supported */
        ,
        PERMISSION_NOT_ALLOWED   /// permission is not allowed for the invalid credentials */
        ,
        ITEM_NOT_EXIST           /// requested item is not exist */
        ,
        /// <summary>
        /// ResponseCallBack falls back to this for unrecognized error text or a reply with no error
        /// node.
        /// </summary>
        FAIL                     /// other fail reason */
    }
    /// <summary>
    /// Logger options
    /// </summary>
    public enum LogMethod : int { DEFAULT, CONSOLE, FILE };
    /// <summary>
    /// Service state enumerations. This is used by the application to know the state of the service.
    /// </summary>
    public enum ServiceState
    {
        /// <summary>
        /// A successful connect reports ENABLED and a successful disconnect reports DISABLED.
        /// </summary>
        ENABLED                  /// Service request is successfully completed */
        ,
        DISABLED                 /// Failed to complete the service request/destroy the service provider object */
        ,
        UNABLE_TO_CONNECT        /// Service is DISABLED. unable to connect */
        ,
        UNABLE_TO_DISCONNECT     /// Service is DISABLED. unable to disconnect */
        ,
        /// <summary>
        /// Reported with a null provider when a connect request fails.
        /// </summary>
        UNKNOWN                  /// Service is in unknown state */
    }
}
