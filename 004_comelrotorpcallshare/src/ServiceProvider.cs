namespace com.elrotor.pc.allshare
{
    /**
     * @brief This class provides a service interface to the client for communicate with AllShare service.
     * Any user should create this object once in order to use the service
     * before using any other APIs.
     */
    public abstract class ServiceProvider 
    {
        /**
         * @brief This method gets AllShare service state.
         * @return The service state
         */
        public abstract ServiceState getServiceState();

        /**
         * @brief This method returns a DeviceFinder instance. 
         * User can retrieve the VideoPlayer or the ImageViewer with the DeviceFinder instance.
         * @return The DeviceFinder list if success<br>
         * @see Device::DeviceFinder
         */
        public abstract DeviceFinder getDeviceFinder();

        /// <summary>
        /// The internal constructor keeps code outside this assembly from subclassing
        /// ServiceProvider. Applications therefore get instances only from this library.
        /// </summary>
        internal ServiceProvider() { }
    }
}
