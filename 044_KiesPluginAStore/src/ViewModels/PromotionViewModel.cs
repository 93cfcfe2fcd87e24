/*
 * Shows a promotion built from NoticeRequestArgs and acts on it when selected, then closes. Type
 * "03" navigates to a banner product list for Value, "02" opens the direct product detail page for
 * Value, and "04" launches Value as a web address. Any other type only closes. An empty Value is
 * logged and then the popup closes as well.
 */
using System;
using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.ViewModels
{
	using static Kies.Plugin.AStore.Models.CommonResource;
	public partial class PromotionViewModel : LayerPopupViewModelBase
	{
		public ICommand SelectPromotionCommand
		{
			get
			{
				if (this._selectPromotionCommand == null)
				{
					this._selectPromotionCommand = new RelayCommand(delegate(object param)
					{
						this.OnselectPromotionProcess(param);
					});
				}
				return this._selectPromotionCommand;
			}
		}

		public Promotion Promotion
		{
			get
			{
				return this._promotion;
			}
			set
			{
				this._promotion = value;
				base.OnPropertyChanged("Promotion");
			}
		}

		/// <summary>
		/// With null args Promotion stays null, and selecting it then only closes the popup.
		/// </summary>
		public PromotionViewModel(NoticeRequestArgs args)
		{
			if (args != null)
			{
				Promotion promotion = new Promotion(args);
				// A missing image URL is replaced by the packaged banner image, so the view always
				// has a source.
				if (string.IsNullOrEmpty(promotion.ImgUrl))
				{
					promotion.ImgUrl = "/AStorePlugin;component/Images/PromotionBannerImg.png";
				}
				this.Promotion = promotion;
			}
		}

		private void OnselectPromotionProcess(object param)
		{
			if (this.Promotion != null)
			{
				if (!string.IsNullOrEmpty(this.Promotion.Value))
				{
					if (this.Promotion.Type == "03")
					{
						// The current device ID is taken from the shared manager at the moment of
						// selection.
						AStoreBannerProductListRequestArgs args = new AStoreBannerProductListRequestArgs(this.Promotion.Value, this.Promotion.Title, this.Promotion.ImgUrl, ManagedViewModelBase.Manager.CurrentSelectedDeviceID);
						args.FromPromotion = true;
						base.Navigate(PageName.BannerProductList, args);
					}
					else if (this.Promotion.Type == "02")
					{
						AStoreProductDetailRequestArgs args2 = new AStoreProductDetailRequestArgs(this.Promotion.Value, StringResource.DproductInformationStr, string.Empty, string.Empty, string.Empty);
						base.Navigate(PageName.DirectProductDetail, args2);
					}
					else if (this.Promotion.Type == "04")
					{
						AStoreUtil.LaunchWebUrl(this.Promotion.Value);
					}
				}
				else
				{
					// The message has no placeholders, so string.Format returns it unchanged.
					AStoreLogger.Error(string.Format("[PromotionViewModel] Web Promotion URL is NULL!!", new object[0]));
				}
			}
			// Reached on every path, including a null Promotion and an unknown type, so selecting
			// always closes the popup.
			base.Close(null);
		}

		private Promotion _promotion;

		private RelayCommand _selectPromotionCommand;
	}
}
