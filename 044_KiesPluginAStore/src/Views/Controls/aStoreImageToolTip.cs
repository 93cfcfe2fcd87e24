/*
 * Shows a tooltip whose templated image and text come from the BindingImage and BindingTitle
 * string properties. The static constructor makes WPF apply the style keyed by this type, and
 * OnApplyTemplate then looks up the named parts in that template and fills them. The values are
 * copied once per template application, with no change callbacks, so later changes to BindingTitle
 * or BindingImage do not show until the template is applied again. This class never reads Reverse
 * or ImageOnly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Kies.Plugin.AStore.Views.Controls
{
	public partial class AStoreImageToolTip : ToolTip
	{
		public static readonly DependencyProperty BindingTitleProperty =
						DependencyProperty.Register("BindingTitle", typeof(string), typeof(AStoreImageToolTip),
						new PropertyMetadata());

		public static readonly DependencyProperty BindingImageProperty =
						DependencyProperty.Register("BindingImage", typeof(string), typeof(AStoreImageToolTip),
						new PropertyMetadata());

		public static readonly DependencyProperty ReverseProperty =
						DependencyProperty.Register("Reverse", typeof(bool), typeof(AStoreImageToolTip),
						new PropertyMetadata());

		public static readonly DependencyProperty ImageOnlyProperty =
						DependencyProperty.Register("ImageOnly", typeof(bool), typeof(AStoreImageToolTip),
						new PropertyMetadata());

		private Image _image;
		private TextBlock _textBlock;

		public string BindingTitle
		{
			get { return (string)GetValue(BindingTitleProperty); }
			set { SetValue(BindingTitleProperty, value); }
		}

		public string BindingImage
		{
			get { return (string)GetValue(BindingImageProperty); }
			set { SetValue(BindingImageProperty, value); }
		}

		public bool Reverse
		{
			get { return (bool)GetValue(ReverseProperty); }
			set { SetValue(ReverseProperty, value); }
		}

		public bool ImageOnly
		{
			get { return (bool)GetValue(ImageOnlyProperty); }
			set { SetValue(ImageOnlyProperty, value); }
		}

		/// <summary>
		/// Overriding DefaultStyleKey selects the style keyed by AStoreImageToolTip instead of the
		/// base ToolTip style, and that template is where the named parts are looked up.
		/// </summary>
		static AStoreImageToolTip()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(AStoreImageToolTip),
				new FrameworkPropertyMetadata(typeof(AStoreImageToolTip)));
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			SetBinding();
		}

		private void SetBinding()
		{
			// FindName returns null when the template has no part with this name, and the as-casts
			// give null for a part of another type; the null checks below then skip that part.
			_image = Template.FindName("ui_imgTop", this) as Image;
			_textBlock = Template.FindName("ui_tbkContent", this) as TextBlock;

			if (_image != null)
			{
				ImageSourceConverter imgConverter = new ImageSourceConverter();
				// BindingImage is parsed as an image location. Any result that is not an
				// ImageSource, or a value that cannot be parsed, leaves Source null.
				try
				{
					_image.Source = imgConverter.ConvertFromString(BindingImage) as ImageSource;
				}
				catch (Exception)
				{
					_image.Source = null;
				}
			}

			if (_textBlock != null)
			{
				_textBlock.Text = BindingTitle;
			}
		}
	}
}
