/*
 * A ToolTip subclass that takes its default style from the theme entry keyed by its own type, and
 * exposes Title and HasTitle as dependency properties that the style or template can bind to.
 */
using System.Windows;
using System.Windows.Controls;
using AStoreUI.Common;
using System.Windows.Controls.Primitives;

namespace AStoreUI.Controls
{
	public class AStoreToolTip : ToolTip
	{
		static AStoreToolTip()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(AStoreToolTip), new FrameworkPropertyMetadata(typeof(AStoreToolTip)));
		}


		public static readonly DependencyProperty TitleProperty
			= DependencyProperty.Register(
				"Title"
				, typeof(string)
				, typeof(AStoreToolTip)
				, new PropertyMetadata()
				);


		/// <summary>
		/// HasTitle defaults to true and does not depend on whether Title has a value.
		/// </summary>
		public static readonly DependencyProperty HasTitleProperty
			= DependencyProperty.Register(
				"HasTitle"
				, typeof(bool)
				, typeof(AStoreToolTip)
				, new PropertyMetadata(true)
				);

		/// <summary>
		/// Title
		/// </summary>
		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		public bool HasTitle
		{
			get { return (bool)GetValue(HasTitleProperty); }
			set { SetValue(HasTitleProperty, value); }
		}
	}
}
