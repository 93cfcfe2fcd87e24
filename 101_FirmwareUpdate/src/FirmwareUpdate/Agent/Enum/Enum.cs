using System;
using System.Text;

namespace FirmwareUpdate.Agent.Enum
{
    #region BLCU

    /// <summary>
    /// FUS Error 처리를 위한 enum 값
    /// OnErrorData [8700] 참조
    /// </summary>
    public enum FUSErrorCode
    {
        #region 범용적으로 쓰이는 Error

        /// <summary>
        /// Error 없음
        /// </summary>
        NoError = 0,
        /// <summary>
        /// Firmware 지원하지 않는 기능
        /// </summary>
        NotSupportFirmware = 1,
        /// <summary>
        /// Blocking 관련 Error
        /// </summary>
        Blocking = 2,
        /// <summary>
        /// Firmware 버전이 같아 Download 불필요
        /// </summary>
        IsSameVersion = 3,
        /// <summary>
        /// Network 관련 Error. 
        /// </summary>
        NetworkError = 4,
        /// <summary>
        /// 서버 관련 Error.
        /// </summary>
        ServerError = 5,
        /// <summary>
        /// 같은 펌웨어를 너무 많이 다운 받은 상태. periodCnt / dailyCnt 에 걸린 상태임. Update-Binary 로 인해서 발생할 수 있음. (Home Binary 의 Factory 를 받는 방식의 경우 포함)
        /// </summary>
        OverDownloadCount = 6,
        /// <summary>
        /// 진행하지 못하게 막혀있는 상태.
        /// </summary>
        LimitBinary = 7,
        /// <summary>
        /// 바다 계열 Firmware 의 Error. 기존 FUSErrorCode 와 동일 매커니즘을 사용하였으나 일부 기능 변경 또는 삭제하면서 기존 Error 목록과 호환되지 않아 추가.
        /// </summary>
        NoErrorBada = 8,
        /// <summary>
        /// FUS 접근 제한 Error. FUS 서버 다운 탓이나 FW 업로드 탓으로 인해 발생할 수 있음.
        /// </summary>
        LimitFusService = 9,
        /// <summary>
        /// GALSAREN Fail 처리를 위한 값
        /// </summary>
        GALSARENFail = 10,
        #endregion

        #region 409 Auth Code 류
        /// <summary>
        /// Update-Binary 관련 계정 인증 오류 (Home Binary 의 Factory 를 받는 방식의 경우 포함)
        /// </summary>
        FailAuthencation = 20,
        /// <summary>
        /// 아이디 Auth Fail. IMEI 값에 대응하는 아이디로 등록되지 않음.
        /// </summary>
        IDFailAuthencation = 21,
        /// <summary>
        /// 비밀번호 Auth Fail. OTP 값 오류. 
        /// </summary>
        PWFailAuthencation = 22,
        /// <summary>
        /// Pin 값 만료. OTP 값 유효기간 만료.
        /// </summary>
        OTPExpire = 23,
        /// <summary>
        /// IP 값 검증 실패. 회사 IP 통신 실패.
        /// </summary>
        IPFailAuthencation = 24,
        #endregion

        #region 기타 Xml 관련 Error
        /// <summary>
        /// Request Parameter 오류. 보낸 Xml file 정보 오류.
        /// </summary>
        InvalidParameter = 25,
        /// <summary>
        /// XML file 손상. Xml 인식 오류.
        /// </summary>
        InvalidFile = 26,
        /// <summary>
        /// XML request format 손상. Xml 인식 오류.
        /// </summary>
        InvalidXMLRequest = 27,
        /// <summary>
        /// XML response format 손상.
        /// </summary>
        InvalidXMLResponse = 28,
        /// <summary>
        /// Pin NULL.
        /// </summary>
        NoInitialized = 29,
        #endregion

        #region FUS Download 관련 Error
        /// <summary>
        /// DownLoad Cancel.
        /// </summary> 
        DownloadCancel = 30,
        /// <summary>
        /// CRC Error.
        /// </summary>
        CRCError = 31,
        /// <summary>
        /// UnZip Error.
        /// </summary>
        UnZipError = 32,
        /// <summary>
        /// Encoder, Decoder Error.
        /// </summary>
        CryptoError = 33,
        /// <summary>
        /// Firmware 다운로드 Error.
        /// </summary>
        WebDownloadError = 34,
        /// <summary>
        /// 디스크에 다운로드할 충분한 용량이 없음.
        /// </summary>
        NotEnoughtFreeSpace = 35,
        /// <summary>
        /// Mobile Data가 연결되어 있을 때 Mac Address로 Authentication을 거부 or MacAddress가 null일 때
        /// </summary>
        MacAddressFailAuthencation = 36,
        #endregion
    }

    #region MFU_ver6.5
    /// <summary>
    /// 각 기능의 lock 여부를 판별하는데 사용하는 enum. 
    /// Factory 또는 Home Binary
    /// </summary>
    public enum FUSUpdateBinaryType
    {
        /// <summary>
        /// Home Binary
        /// </summary>
        HomeBinary = 0,
        /// <summary>
        /// Factory Binary
        /// </summary>
        FactoryBinary = 1,
        /// <summary>
        /// Binary 없음
        /// </summary>
        None = 2,
    }

    /// <summary>
    /// Factory File Exist 유무
    /// Fac CSC 관련 기능
    /// </summary>
    public enum FactoryFileExist
    {
        /// <summary>
        /// File이 없음
        /// </summary>
        Fac_NoFile = 0,
        /// <summary>
        /// File이 있음
        /// </summary>
        Fac_FileExist = 1
    }

    /// <summary>
    /// Factory 지원 유무
    /// SS 정보 참조
    /// </summary>
    public enum FactorySupport
    {
        /// <summary>
        /// Factory Mode를 지원 안함
        /// </summary>
        DisableFactory = 0,
        /// <summary>
        /// Both Support
        /// </summary>
        BothSupport = 1,
        /// <summary>
        /// FUS only Support
        /// </summary>
        FusSupport = 2,
        /// <summary>
        /// Smart only Support
        /// </summary>
        SmartSupport = 3
    }

    /// <summary>
    /// Smart Factory 과정에서 Rooting 지원 여부
    /// </summary>
    public enum RootingSupport
    {
        /// <summary>
        /// Rooting Check 하지 않음
        /// </summary>
        Rooting_Check_Skip = 0,
        /// <summary>
        /// Rooting Check 수행
        /// </summary>
        Rooting_Check_Support
    }

    /// <summary>
    /// Update Type
    /// </summary>
    public enum UpdateType
    {
        /// <summary>
        /// Update
        /// </summary>
        Update = 0,
        /// <summary>
        /// Recovery
        /// </summary>
        Recovery = 1,
        /// <summary>
        /// Service Center Mode
        /// </summary>
        ServiceCenter = 2,
        /// <summary>
        /// OTP Mode
        /// </summary>
        OTPMode = 3,
        /// <summary>
        /// Carrier Test Mode
        /// </summary>
        CarrierTestMode = 4,
        /// <summary>
        /// Fool Proof Mode
        /// </summary>
        FoolProofMode = 5
    }

    /// <summary>
    /// Obex 지원 여부 (the helper reads nSupportObex into its own ObexSupport)
    /// </summary>
    public enum ObexSupport
    {
        Obex_NotSupportDevice = 0,
        Obex_SupportDevice = 1
    }

    /// <summary>
    /// The program that hosts the agent, handed to the native engine by SetCallerProgram
    /// </summary>
    public enum ProgramCaller
    {
        Kies = 0,
        EzUpdater = 1
    }
    #endregion

#endregion
}
