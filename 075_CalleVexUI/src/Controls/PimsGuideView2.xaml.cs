/*
 * Exposes the content of a guide panel as dependency properties: its icon, texts, body image,
 * button label and command, and two state strings. Markup and callers can bind to them or set them
 * directly. Each CLR property only forwards to GetValue or SetValue, and the constructor builds
 * the markup-defined tree.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using CalleVex.Common;
using CalleVex.Common.Util;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Interaction logic for PimsGuideView2.xaml
    /// </summary>
    public partial class PimsGuideView2 : UserControl
    {
        #region Property

        /// <summary>
        /// Registered without metadata, so each of these properties defaults to null until it is
        /// set or bound.
        /// </summary>
        public static System.Windows.DependencyProperty IconImageProperty =
            System.Windows.DependencyProperty.Register("IconImage", typeof(ImageSource), typeof(PimsGuideView2));

        /// <summary>
        /// The title, subtitle and both body text keys are private, so outside code reaches them
        /// only through the CLR wrappers or by binding to the registered name.
        /// </summary>
        private static System.Windows.DependencyProperty TitleTextProperty =
            System.Windows.DependencyProperty.Register("TitleText", typeof(string), typeof(PimsGuideView2));

        private static System.Windows.DependencyProperty SubTitleTextProperty =
            System.Windows.DependencyProperty.Register("SubTitleText", typeof(string), typeof(PimsGuideView2));

        private static System.Windows.DependencyProperty BodyTextProperty =
            System.Windows.DependencyProperty.Register("BodyText", typeof(string), typeof(PimsGuideView2));

        /// <summary>
        /// The field is named BodyTextProperty2, but the registered name that bindings must use is
        /// "BodyText2".
        /// </summary>
        private static System.Windows.DependencyProperty BodyTextProperty2 =
            System.Windows.DependencyProperty.Register("BodyText2", typeof(string), typeof(PimsGuideView2));

        public static System.Windows.DependencyProperty BodyImageProperty =
            System.Windows.DependencyProperty.Register("BodyImage", typeof(ImageSource), typeof(PimsGuideView2));

        public static System.Windows.DependencyProperty ButtonTextProperty =
            System.Windows.DependencyProperty.Register("ButtonText", typeof(string), typeof(PimsGuideView2));

        /// <summary>
        /// The command object is held as assigned; this class never calls CanExecute or Execute on
        /// it.
        /// </summary>
        public static System.Windows.DependencyProperty ButtonCommandProperty =
            System.Windows.DependencyProperty.Register("ButtonCommand", typeof(ICommand), typeof(PimsGuideView2));

        /// <summary>
        /// PimsState and PimsIsDevice are stored as plain strings, and this class does not read or
        /// compare their values.
        /// </summary>
        public static System.Windows.DependencyProperty PimsStateProperty =
            System.Windows.DependencyProperty.Register("PimsState", typeof(string), typeof(PimsGuideView2));

        public static System.Windows.DependencyProperty PimsIsDeviceProperty =
            System.Windows.DependencyProperty.Register("PimsIsDevice", typeof(string), typeof(PimsGuideView2));

        /// <summary>
        /// Bindings set the dependency property directly and skip these wrappers, so logic added to
        /// a setter would not run for bound values.
        /// </summary>
        public ImageSource IconImage
        {
            get { return (ImageSource)GetValue(IconImageProperty); }
            set { SetValue(IconImageProperty, value); }
        }

        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set { SetValue(TitleTextProperty, value); }
        }

        public string SubTitleText
        {
            get { return (string)GetValue(SubTitleTextProperty); }
            set { SetValue(SubTitleTextProperty, value); }
        }

        public string BodyText
        {
            get { return (string)GetValue(BodyTextProperty); }
            set { SetValue(BodyTextProperty, value); }
        }

        public string BodyText2
        {
            get { return (string)GetValue(BodyTextProperty2); }
            set { SetValue(BodyTextProperty2, value); }
        }

        public ImageSource BodyImage
        {
            get { return (ImageSource)GetValue(BodyImageProperty); }
            set { SetValue(BodyImageProperty, value); }
        }

        public string ButtonText
        {
            get { return (string)GetValue(ButtonTextProperty); }
            set { SetValue(ButtonTextProperty, value); }
        }

        public ICommand ButtonCommand
        {
            get { return (ICommand)GetValue(ButtonCommandProperty); }
            set { SetValue(ButtonCommandProperty, value); }
        }

        public string PimsState
        {
            get { return (string)GetValue(PimsStateProperty); }
            set { SetValue(PimsStateProperty, value); }
        }

        public string PimsIsDevice
        {
            get { return (string)GetValue(PimsIsDeviceProperty); }
            set { SetValue(PimsIsDeviceProperty, value); }
        }
        #endregion

        #region Constructor
        public PimsGuideView2()
        {
            // Must run first so the markup elements exist before anything refers to them.
            InitializeComponent();

            Loaded += new RoutedEventHandler(PimsGuideView_Loaded);
        }
        #endregion

        void PimsGuideView_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }

    
}
