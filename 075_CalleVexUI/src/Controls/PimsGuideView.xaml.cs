/*
 * Code-behind for a user control whose content is held in dependency properties: an icon, a title,
 * a subtitle, two body texts, a body image, button text, a button command and two string state
 * values. Each CLR property only forwards to GetValue or SetValue on its registered property.
 * Values set from XAML, by binding or in code therefore share one store and one set of precedence
 * rules. The constructor loads the XAML and attaches a Loaded handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Interaction logic for PimsGuideView.xaml
    /// </summary>
    public partial class PimsGuideView : UserControl
    {
        #region Constructors

        public PimsGuideView()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(PimsGuideView_Loaded);
        }

        /// <summary>
        /// The handler has no body, so loading does nothing beyond what the XAML defines.
        /// </summary>
        void PimsGuideView_Loaded(object sender, RoutedEventArgs e)
        {
        }
        
        #endregion

        #region Properties

        public System.Windows.Media.ImageSource IconImage
        {
            get { return (System.Windows.Media.ImageSource)GetValue(IconImageProperty); }
            set { SetValue(IconImageProperty, value); }
        }

        /// <summary>
        /// The setter only stores the value, and no change callback or validation runs.
        /// </summary>
        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set
            {
                SetValue(TitleTextProperty, value);
            }
        }

        public string SubTitleText
        {
            get { return (string)GetValue(SubTitleTextProperty); }
            set
            {
                SetValue(SubTitleTextProperty, value);
            }
        }

        public string BodyText
        {
            get { return (string)GetValue(BodyTextProperty); }
            set
            {
                SetValue(BodyTextProperty, value);
            }
        }

        /// <summary>
        /// Wraps BodyTextProperty2, which is registered under the name "BodyText2".
        /// </summary>
        public string BodyText2
        {
            get { return (string)GetValue(BodyTextProperty2); }
            set
            {
                SetValue(BodyTextProperty2, value);
            }
        }

        public System.Windows.Media.ImageSource BodyImage
        {
            get { return (System.Windows.Media.ImageSource)GetValue(BodyImageProperty); }
            set { SetValue(BodyImageProperty, value); }
        }

        public string ButtonText
        {
            get { return (string)GetValue(ButtonTextProperty); }
            set
            {
                SetValue(ButtonTextProperty, value);
            }
        }

        public ICommand ButtonCommand
        {
            get { return (ICommand)GetValue(ButtonCommandProperty); }
            set { SetValue(ButtonCommandProperty, value); }
        }

        /// <summary>
        /// PimsState is held as free text, so any consumer compares it as a string.
        /// </summary>
        public string PimsState
        {
            get { return (string)GetValue(PimsStateProperty); }
            set { SetValue(PimsStateProperty, value); }
        }

        /// <summary>
        /// PimsIsDevice is a string rather than a bool, and it has no default beyond null.
        /// </summary>
        public string PimsIsDevice
        {
            get { return (string)GetValue(PimsIsDeviceProperty); }
            set { SetValue(PimsIsDeviceProperty, value); }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Register is called without metadata, so every property starts as null and no change
        /// callback runs here.
        /// </summary>
        public static DependencyProperty IconImageProperty =
           DependencyProperty.Register("IconImage",
               typeof(ImageSource), typeof(PimsGuideView));

        /// <summary>
        /// Private fields are still registered with the type, so XAML bindings by name and the
        /// wrappers work, but outside code can't pass the field to SetValue or SetBinding.
        /// </summary>
        private static DependencyProperty TitleTextProperty = 
           DependencyProperty.Register("TitleText", 
               typeof(string), typeof(PimsGuideView));
        private static DependencyProperty SubTitleTextProperty = 
           DependencyProperty.Register("SubTitleText", 
               typeof(string), typeof(PimsGuideView));
        private static DependencyProperty BodyTextProperty =
           DependencyProperty.Register("BodyText",
               typeof(string), typeof(PimsGuideView));
        /// <summary>
        /// Bindings use the registered name "BodyText2", not the field name.
        /// </summary>
        private static DependencyProperty BodyTextProperty2 =
           DependencyProperty.Register("BodyText2",
               typeof(string), typeof(PimsGuideView));
        public static DependencyProperty BodyImageProperty =
           DependencyProperty.Register("BodyImage",
               typeof(ImageSource), typeof(PimsGuideView));
        public static DependencyProperty ButtonTextProperty =
           DependencyProperty.Register("ButtonText",
               typeof(string), typeof(PimsGuideView));
        /// <summary>
        /// ButtonCommand holds an ICommand so that the button's action can be bound rather than
        /// handled in code-behind.
        /// </summary>
        public static DependencyProperty ButtonCommandProperty =
            DependencyProperty.Register("ButtonCommand",
                typeof(ICommand), typeof(PimsGuideView));
        public static DependencyProperty PimsStateProperty =
           DependencyProperty.Register("PimsState",
               typeof(string), typeof(PimsGuideView));
        public static DependencyProperty PimsIsDeviceProperty =
           DependencyProperty.Register("PimsIsDevice",
               typeof(string), typeof(PimsGuideView));

        #endregion
    }

}
