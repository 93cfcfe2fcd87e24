using System.Windows.Controls;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.Views
{
	public partial class PurchasePaymentCnView : UserControl
	{
		/// <summary>
		/// Builds the coupon and price layout; named fields are null before this.
		/// </summary>
		public PurchasePaymentCnView()
		{
			this.InitializeComponent();
		}
	}
}
