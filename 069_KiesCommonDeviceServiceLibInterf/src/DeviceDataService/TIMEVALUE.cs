namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    /// <summary>
    /// Obex 타임아웃시간 값
    /// </summary>
    public enum TIMEVALUE
    {
        /// <summary>
        /// Values are in milliseconds. DEFAULT and 2MIN share 120000, so ToString may print either
        /// name and the two cannot be told apart.
        /// </summary>
        OBEX_DEFAULT_TIMEOUT = 120000, /* 120초 타임 아웃 */
        OBEX_HALFMIN_TIMEOUT = 30000,  /* 30초 타임아웃 */
        OBEX_1MIN_TIMEOUT = 60000,     /* 60초 타임아웃 */
        OBEX_2MIN_TIMEOUT = 120000,    /* 120초 타임 아웃 */
        OBEX_3MIN_TIMEOUT = 180000,    /* 180초 타임아웃 */
        OBEX_5MIN_TIMEOUT = 300000,    /* 300초 타임아웃 */
        OBEX_10MIN_TIMEOUT = 600000,  /* 600초 타임아웃 */
        OBEX_30MIN_TIMEOUT = 1800000,   /* 1800초 타임아웃 */
    }

}
