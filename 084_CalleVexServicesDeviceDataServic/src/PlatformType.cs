namespace CalleVex.Services.DeviceDataServiceImpl
{
    /// <summary>
    /// 플랫폼 타입
    /// </summary>
    public enum PlatformType
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// DU
        /// </summary>
        DeviceDataDU,

        /// <summary>
        /// Sony Ericsson Type1
        /// </summary>
        DeviceDataObex,

        /// <summary>
        /// Customized Sony Ericsson 
        /// </summary>
        DeviceDataFenrilia2Obex,

        /// <summary>
        /// SYM
        /// </summary>
        DeviceDataSYM,

        /// <summary>
        /// Window Mobile
        /// </summary>
        DeviceDataWM,

        /// <summary>
        /// ATCDMA
        /// </summary>
        DeviceDataATCDMA,

        /// <summary>
        /// Customized HSP ( Type5 )
        /// </summary>
        DeviceDataCHINA2HSP,

        /// <summary>
        /// Customized HSP ( Type3 )
        /// </summary>
        DeviceDataCHINAHSP,

        /// <summary>
        /// GM
        /// </summary>
        DeviceDataGM,

        /// <summary>
        /// GM OBEX
        /// </summary>
        DeviceDataGMOBEX,

        /// <summary>
        /// HSP
        /// </summary>
        DeviceDataHsp,

        /// <summary>
        /// Customized HSP ( Type2 )
        /// </summary>
        DeviceDataKOREAHSP,

        /// <summary>
        /// Sony Ericsson Type2
        /// </summary>
        DeviceDataFenriliaObex,

        /// <summary>
        /// SW
        /// </summary>
        DeviceDataSW,

        /// <summary>
        /// ATOBEX
        /// </summary>
        DeviceDataATOBEX,

        /// <summary>
        /// Paragon AT GM
        /// </summary>
        DeviceDataParagonATGM,

        /// <summary>
        /// Paragon OBEX
        /// </summary>
        DeviceDataParagonOBEX,
        
		/// <summary>
        /// KOREA OBEX
        /// </summary>
        DeviceDataKoreaFenriliaObex,
		
    }
}
