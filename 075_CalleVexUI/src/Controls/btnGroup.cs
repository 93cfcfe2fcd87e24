/*
 * Declares button, toggle button and combo box subclasses that add only dependency properties for
 * styles and templates to read. They carry images per state, flags for a button's place in a
 * group, text, icon size and, in the system variants, a dim image and flag. Every property is
 * registered with no metadata, so defaults are the type defaults (null, false, 0.0) and no change
 * callback runs. Any visual effect comes from a style or template bound to these values.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Automation;
using System.Windows.Controls.Primitives;
namespace CalleVex.UI.Controls
{
    /// <summary>
    /// A Button with image, group position, text and icon size values; it has no behaviour beyond
    /// Button's.
    /// </summary>
    public class btnGroupStyle : Button
    {
        /// <summary>
        /// The owner type is btnGroupStyle, so setters and triggers must name this class's
        /// property, not the toggle variant's same-named one.
        /// </summary>
        public static readonly DependencyProperty DefaultImageProperty
                    = DependencyProperty.Register("DefaultImage", typeof(ImageSource), typeof(btnGroupStyle));
        public ImageSource DefaultImage
        {
            get { return (ImageSource)GetValue(DefaultImageProperty); }
            set { SetValue(DefaultImageProperty, value); }
        }
        public static readonly DependencyProperty DisabledImageProperty
                    = DependencyProperty.Register("DisabledImage", typeof(ImageSource), typeof(btnGroupStyle));
        public ImageSource DisabledImage
        {
            get { return (ImageSource)GetValue(DisabledImageProperty); }
            set { SetValue(DisabledImageProperty, value); }
        }

        /// <summary>
        /// IsStart, IsEnd and IsSingle are independent booleans. Nothing here keeps them exclusive,
        /// so any combination can be set.
        /// </summary>
        public static readonly DependencyProperty IsStartProperty
                    = DependencyProperty.Register("IsStart", typeof(bool), typeof(btnGroupStyle));
        public bool IsStart
        {
            get { return (bool)GetValue(IsStartProperty); }
            set { SetValue(IsStartProperty, value); }
        }
        public static readonly DependencyProperty IsEndProperty
            = DependencyProperty.Register("IsEnd", typeof(bool), typeof(btnGroupStyle));
        public bool IsEnd
        {
            get { return (bool)GetValue(IsEndProperty); }
            set { SetValue(IsEndProperty, value); }
        }
        public static readonly DependencyProperty IsSingleProperty
                    = DependencyProperty.Register("IsSingle", typeof(bool), typeof(btnGroupStyle));
        public bool IsSingle
        {
            set { SetValue(IsSingleProperty, value); }
            get { return (bool)GetValue(IsSingleProperty); }
        }
        /// <summary>
        /// Text is separate from Button.Content; setting one never changes the other.
        /// </summary>
        public static readonly DependencyProperty TextProperty
                    = DependencyProperty.Register("Text", typeof(String), typeof(btnGroupStyle));
        public string Text
        {
            set { SetValue(TextProperty, value); }
            get { return (string)GetValue(TextProperty); }
        }
        /// <summary>
        /// IconWidth and IconHeight default to 0.0, not NaN, so an unset value is not treated as
        /// automatic sizing.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty
                    = DependencyProperty.Register("IconWidth", typeof(double), typeof(btnGroupStyle));
        public double IconWidth
        {
            set { SetValue(IconWidthProperty, value); }
            get { return (double)GetValue(IconWidthProperty); }
        }
        public static readonly DependencyProperty IconHeightProperty
                    = DependencyProperty.Register("IconHeight", typeof(double), typeof(btnGroupStyle));
        public double IconHeight
        {
            set { SetValue(IconHeightProperty, value); }
            get { return (double)GetValue(IconHeightProperty); }
        }
    }
    /// <summary>
    /// Inherits every value of btnGroupStyle and adds a dim image and an IsDim flag.
    /// </summary>
    public class btnSystemGroupStyle : btnGroupStyle
    {
        public static readonly DependencyProperty DimImageProperty
                    = DependencyProperty.Register("DimImage", typeof(ImageSource), typeof(btnSystemGroupStyle));
        public ImageSource DimImage
        {
            get { return (ImageSource)GetValue(DimImageProperty); }
            set { SetValue(DimImageProperty, value); }
        }
        public static readonly DependencyProperty IsDimProperty
                    = DependencyProperty.Register("IsDim", typeof(bool), typeof(btnSystemGroupStyle));
        public bool IsDim
        {
            get { return (bool)GetValue(IsDimProperty); }
            set { SetValue(IsDimProperty, value); }
        }
    }
    /// <summary>
    /// Derives from ToggleButton, so IsChecked is available to its template. Its properties repeat
    /// btnGroupStyle's names but are registered separately, so they are distinct properties.
    /// </summary>
    public class btnGroupToggleStyle : ToggleButton
    {
        #region 正式用到的属性
        public static readonly DependencyProperty DefaultImageProperty
                    = DependencyProperty.Register("DefaultImage", typeof(ImageSource), typeof(btnGroupToggleStyle));
        public ImageSource DefaultImage
        {
            get { return (ImageSource)GetValue(DefaultImageProperty); }
            set { SetValue(DefaultImageProperty, value); }
        }
        /// <summary>
        /// The four image values cover each pairing of the Default/Toggle and normal/Dis names.
        /// Nothing in this class chooses among them; that is left to the template.
        /// </summary>
        public static readonly DependencyProperty DefaultToggleImageProperty
                   = DependencyProperty.Register("DefaultToggleImage", typeof(ImageSource), typeof(btnGroupToggleStyle));
        public ImageSource DefaultToggleImage
        {
            get { return (ImageSource)GetValue(DefaultToggleImageProperty); }
            set { SetValue(DefaultToggleImageProperty, value); }
        }
        public static readonly DependencyProperty DefaultDisImageProperty
                    = DependencyProperty.Register("DefaultDisImage", typeof(ImageSource), typeof(btnGroupToggleStyle));
        public ImageSource DefaultDisImage
        {
            get { return (ImageSource)GetValue(DefaultDisImageProperty); }
            set { SetValue(DefaultDisImageProperty, value); }
        }
        public static readonly DependencyProperty DefaultToggleDisImageProperty
                   = DependencyProperty.Register("DefaultToggleDisImage", typeof(ImageSource), typeof(btnGroupToggleStyle));
        public ImageSource DefaultToggleDisImage
        {
            get { return (ImageSource)GetValue(DefaultToggleDisImageProperty); }
            set { SetValue(DefaultToggleDisImageProperty, value); }
        }
        /// <summary>
        /// Same independent position flags as btnGroupStyle, with the same lack of any exclusivity
        /// rule.
        /// </summary>
        public static readonly DependencyProperty IsStartProperty
                    = DependencyProperty.Register("IsStart", typeof(bool), typeof(btnGroupToggleStyle));
        public bool IsStart
        {
            get { return (bool)GetValue(IsStartProperty); }
            set { SetValue(IsStartProperty, value); }
        }
        public static readonly DependencyProperty IsEndProperty
            = DependencyProperty.Register("IsEnd", typeof(bool), typeof(btnGroupToggleStyle));
        public bool IsEnd
        {
            get { return (bool)GetValue(IsEndProperty); }
            set { SetValue(IsEndProperty, value); }
        }
        public static readonly DependencyProperty IsSingleProperty
                    = DependencyProperty.Register("IsSingle", typeof(bool), typeof(btnGroupToggleStyle));
        public bool IsSingle
        {
            set { SetValue(IsSingleProperty, value); }
            get { return (bool)GetValue(IsSingleProperty); }
        }
        public static readonly DependencyProperty TextProperty
                    = DependencyProperty.Register("Text", typeof(String), typeof(btnGroupToggleStyle));
        public string Text
        {
            set { SetValue(TextProperty, value); }
            get { return (string)GetValue(TextProperty); }
        }
        /// <summary>
        /// Defaults to 0.0 like the button variant; no metadata gives an automatic size.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty
                    = DependencyProperty.Register("IconWidth", typeof(double), typeof(btnGroupToggleStyle));
        public double IconWidth
        {
            set { SetValue(IconWidthProperty, value); }
            get { return (double)GetValue(IconWidthProperty); }
        }
        public static readonly DependencyProperty IconHeightProperty
                    = DependencyProperty.Register("IconHeight", typeof(double), typeof(btnGroupToggleStyle));
        public double IconHeight
        {
            set { SetValue(IconHeightProperty, value); }
            get { return (double)GetValue(IconHeightProperty); }
        }
        #endregion
    }
    /// <summary>
    /// Inherits all of btnGroupToggleStyle and adds two dim images and an IsDim flag.
    /// </summary>
    public class btnSystemGroupToggleStyle : btnGroupToggleStyle
    {
        public static readonly DependencyProperty DimImageProperty
                    = DependencyProperty.Register("DimImage", typeof(ImageSource), typeof(btnSystemGroupToggleStyle));
        public ImageSource DimImage
        {
            get { return (ImageSource)GetValue(DimImageProperty); }
            set { SetValue(DimImageProperty, value); }
        }
        /// <summary>
        /// Pairs with DimImage the way DefaultToggleImage pairs with DefaultImage.
        /// </summary>
        public static readonly DependencyProperty DimToggleImageProperty
                    = DependencyProperty.Register("DimToggleImage", typeof(ImageSource), typeof(btnSystemGroupToggleStyle));
        public ImageSource DimToggleImage
        {
            get { return (ImageSource)GetValue(DimToggleImageProperty); }
            set { SetValue(DimToggleImageProperty, value); }
        }
        public static readonly DependencyProperty IsDimProperty
                    = DependencyProperty.Register("IsDim", typeof(bool), typeof(btnSystemGroupToggleStyle));
        public bool IsDim
        {
            get { return (bool)GetValue(IsDimProperty); }
            set { SetValue(IsDimProperty, value); }
        }
    }
    /// <summary>
    /// Derives from Button, not ToggleButton, so it has no IsChecked state of its own, and it adds
    /// only one image.
    /// </summary>
    public class btnGroupMultiToggleStyle : Button
    {       
        public static readonly DependencyProperty DefaultImageProperty
                    = DependencyProperty.Register("DefaultImage", typeof(ImageSource), typeof(btnGroupMultiToggleStyle));
        public ImageSource DefaultImage
        {
            get { return (ImageSource)GetValue(DefaultImageProperty); }
            set { SetValue(DefaultImageProperty, value); }
        }
    }
    /// <summary>
    /// A Button with enabled and disabled images plus a title string and a flag for showing it.
    /// </summary>
    public class btnImageTextChangeStyle : Button
    {
        public static readonly DependencyProperty DefaultImageProperty
                    = DependencyProperty.Register("DefaultImage", typeof(ImageSource), typeof(btnImageTextChangeStyle));
        public ImageSource DefaultImage
        {
            get { return (ImageSource)GetValue(DefaultImageProperty); }
            set { SetValue(DefaultImageProperty, value); }
        }
        public static readonly DependencyProperty DisabledImageProperty
                    = DependencyProperty.Register("DisabledImage", typeof(ImageSource), typeof(btnImageTextChangeStyle));
        public ImageSource DisabledImage
        {
            get { return (ImageSource)GetValue(DisabledImageProperty); }
            set { SetValue(DisabledImageProperty, value); }
        }
        public static readonly DependencyProperty TitleTextProperty
                    = DependencyProperty.Register("TitleText", typeof(string), typeof(btnImageTextChangeStyle));
        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set { SetValue(TitleTextProperty, value); }
        }

        /// <summary>
        /// A bool, not a Visibility, defaulting to false. A template that maps it to Visibility
        /// must convert it, for example through a trigger.
        /// </summary>
        public static readonly DependencyProperty TitleTextVisibleProperty
                   = DependencyProperty.Register("TitleTextVisible", typeof(bool), typeof(btnImageTextChangeStyle));
        public bool TitleTextVisible
        {
            get { return (bool)GetValue(TitleTextVisibleProperty); }
            set { SetValue(TitleTextVisibleProperty, value); }
        }

    }
    public class ComboBoxStyle : ComboBox
    {
        /// <summary>
        /// Only stores a DataTemplate; ComboBox's own selection box template is not set or read
        /// here.
        /// </summary>
        public static DependencyProperty SelectionContentDataTemplateProperty = DependencyProperty.Register("SelectionContentDataTemplate", typeof(DataTemplate), typeof(ComboBoxStyle));
        public DataTemplate SelectionContentDataTemplate
        {
            get { return (DataTemplate)GetValue(SelectionContentDataTemplateProperty); }
            set { SetValue(SelectionContentDataTemplateProperty, value); }
        }
    }
}
