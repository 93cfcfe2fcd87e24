namespace Kies.Plugin.StoreLib.Models
{
    /// <summary>
    /// Store-wide settings: version, device list, resource base, and URLs or names for the DRM,
    /// event banner and "new" icons.
    /// </summary>
    public class StoreCommon : IContentsStoreModel
    {
        /// <summary>
        /// 스토어 버전
        /// </summary>
        public string StoreVersion { get; set; }
        /// <summary>
        /// 기기 리스트
        /// </summary>
        public DeviceList DeviceList { get; set; }
        /// <summary>
        /// Resource Base URL
        /// </summary>
        public string DataResourceCurrency { get; set; }

        /// <summary>
        /// DRM아이콘 1
        /// </summary>
        public string DrmIcon1 { get; set; }
        /// <summary>
        /// DRM아이콘 2
        /// </summary>
        public string DrmIcon2 { get; set; }

        /// <summary>
        /// 이벤트배너 1(메인)
        /// </summary>
        public string EventIcon1 { get; set; }
        /// <summary>
        /// 이벤트배너 2(뮤직팩)
        /// </summary>
        public string EventIcon2 { get; set; }

        /// <summary>
        /// 이벤트배너 3(나의배너)
        /// </summary>
        public string EventIcon3 { get; set; }

        /// <summary>
        /// 쿠폰 New아이콘
        /// </summary>
        public string CouponIconNew { get; set; }
        /// <summary>
        /// Q&amp;A New아이콘
        /// </summary>
        public string QnaIconNew { get; set; }
    }
}
