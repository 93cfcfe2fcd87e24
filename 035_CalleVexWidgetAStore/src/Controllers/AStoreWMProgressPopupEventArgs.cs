/*
 * Popup event data for a progress popup that adds only a product name.
 */
namespace CalleVex.Widget.AStore.Controllers {
    public class AStoreWMProgressPopupEventArgs : AStorePopupBaseEventArgs {
        public readonly string ProductName;
        public AStoreWMProgressPopupEventArgs(AStorePopupIs popupIs, string productName) : base(popupIs) {
            ProductName = productName;
        }
    }
}
