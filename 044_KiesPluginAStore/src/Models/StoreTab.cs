namespace Kies.Plugin.AStore.Models
{
    /// <summary>
    /// 탭 
    /// </summary>
    public class StoreTab : AStoreModelBase
    {
        /// <summary>
        /// 탭명
        /// </summary>
        public string TabTitle { get; set; }

        /// <summary>
        /// 탭index값
        /// </summary>
        public string TabSeq { get; set; }

        /// <summary>
        /// 탭 노출 공급단말 그룹
        /// </summary>
        public string AvailableDeviceGroup { get; set; }

        /// <summary>
        /// 기본값으로 초기화
        /// </summary>
        public StoreTab()
        {
            // The chained assignment sets all three properties to an empty string, so none is null
            // after construction.
            this.TabTitle = this.TabSeq = this.AvailableDeviceGroup = string.Empty;
        }
    }
}
