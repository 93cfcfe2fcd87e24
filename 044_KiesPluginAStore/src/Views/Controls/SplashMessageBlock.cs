/*
 * Defines a templated control that displays a SplashMessage, and the SplashMessage type itself,
 * which holds a text and a MessageType. Setting the Message property sends the new non-null value,
 * as a string, to OnMessageSetting. OnApplyTemplate looks up the PART_MessageTextBlock element by
 * name. The constructor creates a DispatcherTimer with a zero interval and attaches the tick,
 * Loaded and Unloaded handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// Declares the named TextBlock the template is expected to supply; OnApplyTemplate finds it by
    /// this same name.
    /// </summary>
    [TemplatePart(Name = ElementMessageTextBlock, Type = typeof(TextBlock))]
    public sealed class SplashMessageBlock : Control
    {
        #region member variable
        private const string ElementMessageTextBlock = "PART_MessageTextBlock";
        /// <summary>
        /// Stays null until a template is applied, and also when the template lacks the part or the
        /// part is not a TextBlock.
        /// </summary>
        private TextBlock _messageTextBlock;
        #endregion

        #region member variable for timer processing
        private DispatcherTimer _timer;
        /// <summary>
        /// Zero-length span that the constructor assigns as the timer's interval.
        /// </summary>
        private TimeSpan DefaultSplashDuration = new TimeSpan(0, 0, 0);
        #endregion

        #region DependedncyProperty
        /// <summary>
        /// Defaults to SplashMessage.Empty, one shared instance, so every control starts out
        /// holding the same object.
        /// </summary>
        public static readonly DependencyProperty MessageProperty
            = DependencyProperty.Register("Message", typeof(SplashMessage), typeof(SplashMessageBlock), new FrameworkPropertyMetadata(SplashMessage.Empty, OnMessageChanged));

        public SplashMessage Message
        {
            get { return (SplashMessage)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        private static void OnMessageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null value never reaches OnMessageSetting, so clearing Message leaves the earlier
            // state in place.
            if (e.NewValue == null)
                return;
            ((SplashMessageBlock)d).OnMessageSetting(e.NewValue.ToString());
        }
        #endregion

        #region Construtor
        /// <summary>
        /// Default Construtor
        /// </summary>
        public SplashMessageBlock()
        {
            // timer create
            _timer = new DispatcherTimer();
            _timer.Tick += _timer_Tick;
            _timer.Interval = DefaultSplashDuration;

            Loaded += SplashMessageBlock_Loaded;
            Unloaded += SplashMessageBlock_Unloaded;
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
        }

        static SplashMessageBlock()
        {
            // Makes WPF look up the implicit style keyed by this type instead of the Control
            // style, so the template comes from that style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SplashMessageBlock), new FrameworkPropertyMetadata(typeof(SplashMessageBlock)));
        }
        #endregion

        #region appliedtemplate
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // FindName resolves the part within this control's template; the "as" cast yields null
            // rather than throwing on a mismatch.
            _messageTextBlock = this.Template.FindName(ElementMessageTextBlock, this) as TextBlock;
        }
        #endregion

        #region event handler

        private void SplashMessageBlock_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void SplashMessageBlock_Unloaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region private method
        private void OnMessageSetting(string message)
        {

        }
        #endregion
    }

    public sealed class SplashMessage
    {
        #region public  properties
        /// <summary>
        /// Assigned once by the static constructor and shared by every user of Empty.
        /// </summary>
        public static readonly SplashMessage Empty;

        public MessageType MessageType
        {
            get;
            set;
        }

        public string MessageString
        {
            get;
            set;
        }
        #endregion

        #region construtor
        static SplashMessage()
        {
            // Built with an empty string; MessageType keeps its default value.
            Empty = new SplashMessage(string.Empty);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="messageString">메세지</param>
        public SplashMessage(string messageString)
        {
            this.MessageString = messageString;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="messageString">메세지</param>
        /// <param name="messageType">메세지 타입</param>
        public SplashMessage(string messageString, MessageType messageType)
            : this(messageString)
        {
            // The chained constructor sets MessageString first, then this line sets the type.
            this.MessageType = messageType;
        }
        #endregion
    }
}
