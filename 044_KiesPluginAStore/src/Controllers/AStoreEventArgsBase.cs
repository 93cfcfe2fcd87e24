/*
 * Event argument types for page navigation, layer popups and the flash frame, each wrapping the
 * view model or popup identifier it was built with. Fields are assigned once in the constructor
 * and read back through readonly fields or getter-only properties. One instance can therefore go
 * to several handlers without any of them replacing its contents.
 */
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Controllers
{
    public class NavigatingPageArgs : System.EventArgs
    {
		public readonly PageViewModelBase PageViewModel;

        public NavigatingPageArgs(PageViewModelBase pageViewModel)
        {
            this.PageViewModel = pageViewModel;
        }
    }

    public class CloseLayerPopupArgs : System.EventArgs
    {
        private LayerPopupType _layerPopupType;

        public LayerPopupType LayerPopupType
        {
            get { return _layerPopupType; }
        }

        public CloseLayerPopupArgs(LayerPopupType layerPopupType)
        {
            _layerPopupType = layerPopupType;
        }
    }

    public class LayerPopupArgs : System.EventArgs
    {
        private LayerPopupName _layerPopupName;
        private LayerPopupViewModelBase _layerPopupVM;

        public LayerPopupName LayerPopupName
        {
            get { return _layerPopupName; }
        }

        public LayerPopupViewModelBase LayerPopupVM
        {
            get { return _layerPopupVM; }
        }

        /// <summary>
        /// The name and the view model are stored side by side; neither is checked against the
        /// other or for null here.
        /// </summary>
        public LayerPopupArgs(LayerPopupName layerPopupName, LayerPopupViewModelBase layerPopupVM)
        {
            _layerPopupName = layerPopupName;
            _layerPopupVM = layerPopupVM;
        }
    }

	public class FlashFrameArgs : System.EventArgs
	{
		private StoreViewModelBase _flashFrameVM;

		public StoreViewModelBase FlashFrameVM
		{
			get { return _flashFrameVM; }
		}

		public FlashFrameArgs(StoreViewModelBase flashFrameVM)
		{
			_flashFrameVM = flashFrameVM;
		}
	}
}
