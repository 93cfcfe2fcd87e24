namespace DeviceHost.Popup
{
    /// <summary>
    /// Popup Content ViewModel
    /// </summary>
    public class ItemVM
    {
        /// <summary>
        /// Content Text
        /// </summary>
        public string ItemText { get; set; }
    }
}
