/*
 * Reads a goods-information string set on a dependency property and turns it into the parameters
 * of a navigation URI. The property-change callback routes each value: the literal text "null"
 * swaps in the confirm footer template, and any other non-empty text is split on "|^|" into five
 * private fields. When the markup-bound command executes, those fields are joined back into a
 * query string for a secure agreement page. The back command returns to the service page. The
 * fields start empty, so running the command before a five-part value arrives builds a URI with
 * empty segments.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace StoreUI_ko_KR.Common
{
	public partial class UnlimitedSupportModelControl : UserControl
	{
		public UnlimitedSupportModelControl()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Filled only by SetPropertyBinding and read only by CommandBinding_Executed; they stay
		/// empty until a value with exactly five parts arrives.
		/// </summary>
		private string strServiceType = string.Empty;
		private string strPayType = string.Empty;
		private string strProdId = string.Empty;
		private string strCollId = string.Empty;
		private string strSeqNo = string.Empty;

		public string PRIVINIXGoodsInfo
		{
			get { return (string)GetValue(PRIVINIXGoodsInfoProperty); }
			set { SetValue(PRIVINIXGoodsInfoProperty, value); }
		}

		/// <summary>
		/// The empty-string default is the same value the callback skips, so nothing is parsed
		/// until markup or code sets a real value.
		/// </summary>
		public static readonly DependencyProperty PRIVINIXGoodsInfoProperty =
			DependencyProperty.RegisterAttached("PRIVINIXGoodsInfo", typeof(string),
			typeof(UnlimitedSupportModelControl), new UIPropertyMetadata("",
			new PropertyChangedCallback(ServiceTypeChangedCallBack)));

		private static void ServiceTypeChangedCallBack(DependencyObject property, DependencyPropertyChangedEventArgs args)
		{
			// Null and empty values are ignored, so clearing the property leaves the previously
			// parsed fields in place.
			if (args.NewValue != null && !args.NewValue.Equals("")) 
			{
				if (args.Property.Name == "PRIVINIXGoodsInfo")
				{
					// The comparison is against the four-letter text "null", not a null reference;
					// that text selects the footer template instead of parsing.
					if (args.NewValue.Equals("null"))
						((UnlimitedSupportModelControl)property).SetPageBinding();
					else
						((UnlimitedSupportModelControl)property).SetPropertyBinding(args.NewValue.ToString());
				}
			}
		}

		private void SetPageBinding()
		{
			// The footer gets a null template if the key is not found or the resource is not a
			// DataTemplate.
			ctUnlimitedSupportModelFooter.ContentTemplate = this.TryFindResource("dtUnlimitedSupportModelConfirmFooter") as DataTemplate;
			ctUnlimitedSupportModelFooter.UpdateLayout();
		}

		private void SetPropertyBinding(string goodsInfo)
		{
			string[] goodsInfoArr = null;

			if (!string.IsNullOrEmpty(goodsInfo))
			{
				// StringSplitOptions.None keeps empty segments, so "a|^||^|c|^|d|^|e" still yields
				// five parts with an empty second field.
				goodsInfoArr = goodsInfo.Split(new string[] { "|^|" }, StringSplitOptions.None);

				// Any other count, such as four or six parts, leaves the earlier values untouched.
				if (goodsInfoArr.Length == 5)
				{
					strServiceType = goodsInfoArr[0];
					strPayType = goodsInfoArr[1];
					strProdId = goodsInfoArr[2];
					strCollId = goodsInfoArr[3];
					strSeqNo = goodsInfoArr[4];
				}
			}
		}

		private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			string strURI = string.Empty;

			// The product, collection and sequence values appear twice, inside goodsInfo and as
			// their own parameters; fields S, P, 1, 2, 3 give
			// "?goodsInfo=S|^|P|^|1|^|2|^|3&prodId=1&collId=2&paySeqNo=3", with no URL encoding.
			strURI = string.Format("{0}{1}?goodsInfo={2}|^|{3}|^|{4}|^|{5}|^|{6}&prodId={7}&collId={8}&paySeqNo={9}",
					StoreUITemplate.XAML_DOMAIN, Properties.Resources.PAGE_SERVICE_AGREEMENT,
					strServiceType, strPayType, strProdId, strCollId, strSeqNo,
					strProdId, strCollId, strSeqNo);

			Utils.GoToPageItem(sender, strURI, GoPageType.SecurePage, "N");

		}

		private void OnBackClick(object sender, ExecutedRoutedEventArgs e)
		{
			Utils.GoToPageItem(sender, StoreUITemplate.XAML_DOMAIN + Properties.Resources.PAGE_SERVICE_SERVICE);
		}

		private void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Both commands are enabled whenever WPF asks.
			e.CanExecute = true;
		}

		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			// Clearing the bindings stops the commands reaching this control after it leaves the
			// tree; they are restored when the control is loaded again.
			Utils.ClearCommandBindingsUntilLoaded(this);
		}

	}
}
