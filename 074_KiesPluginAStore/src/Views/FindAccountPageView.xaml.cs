/*
 * Code-behind for the find-account page; all its content and behavior come from the XAML, and the
 * constructor only loads that markup through InitializeComponent.
 */
using System.Windows.Controls;

using Kies.Plugin.AStore.Controllers.Base;
using Kies.Plugin.AStore.Views.Base;
using System.Windows;
using System.Windows.Resources;
using System.Windows.Controls.Primitives;
using Kies.UI;
using Kies.Plugin.AStore.Controllers.Core;
using Kies.Plugin.AStore.Controllers;
using Kies.UI.Providers.Base;

namespace Kies.Plugin.AStore.Views
{
	public partial class FindAccountPageView : UserControl
	{
		#region Constructor & Destructor
		public FindAccountPageView()
		{
			this.InitializeComponent();
		}
		#endregion
	}
}
