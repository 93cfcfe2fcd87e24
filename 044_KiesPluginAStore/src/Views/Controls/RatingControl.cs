/*
 * Draws a row of star shapes for a Rating counted in half stars, so 7 means three and a half
 * stars. The template's ui_spnRating panel holds the stars, and each star's name ends with its
 * star number. SetRating gives each star a full, half or empty style from the dictionary loaded in
 * the constructor, using the big or small set as IsBig says. When UseRating is true, a click, or a
 * drag with the left button held, sets Rating to twice that star's number.
 */
namespace Kies.Plugin.AStore.Views.Controls
{
    #region using directives

    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Shapes;


    #endregion using directives

    /// <summary>
    /// AStore Area Rating Control
    /// </summary>
    public class RatingControl : Control
    {
        /// <summary>
        /// Null until OnApplyTemplate finds the panel; SetRating does nothing while it is null.
        /// </summary>
        private StackPanel ratingPanel = null;

        #region Rating Property, UseRating Property, IsBig Property

        /// <summary>
        /// Rating Property
        /// </summary>
        public static readonly DependencyProperty RatingProperty = DependencyProperty.Register("Rating", typeof(int), typeof(RatingControl), new PropertyMetadata(0, new PropertyChangedCallback(RatingPropertyChanged)));

        /// <summary>
        /// UseRating Property
        /// </summary>
        public static readonly DependencyProperty UseRatingProperty = DependencyProperty.Register("UseRating", typeof(bool), typeof(RatingControl), new PropertyMetadata());

        /// <summary>
        /// IsBig Property
        /// </summary>
        public static readonly DependencyProperty IsBigProperty = DependencyProperty.Register("IsBig", typeof(bool), typeof(RatingControl), new PropertyMetadata(false));


        #endregion Rating Property, UseRating Property

        #region Property

        /// <summary>
        /// Rating
        /// </summary>
        public int Rating
        {
            get
            {
                return (int)GetValue(RatingProperty);
            }
            set
            {
                SetValue(RatingProperty, value);
            }
        }

        /// <summary>
        /// UseRating
        /// </summary>
        public bool UseRating
        {
            get
            {
                return (bool)GetValue(UseRatingProperty);
            }
            set
            {
                SetValue(UseRatingProperty, value);
            }
        }

        /// <summary>
        /// IsBig
        /// </summary>
        public bool IsBig
        {
            get
            {
                return (bool)GetValue(IsBigProperty);
            }
            set
            {
                SetValue(IsBigProperty, value);
            }
        }

        #endregion Property

        #region Constructor

        /// <summary>
        /// RatingControl
        /// </summary>
        public RatingControl()
        {
            // Replaces the control's Resources with this dictionary; SetRating looks up every star
            // style here, so all six style keys it uses must be defined in it.
            Resources = Application.LoadComponent(new Uri(@"AStorePlugin;component/Themes/AStoreRatingControl.xaml", UriKind.Relative)) as ResourceDictionary;
        }

        #endregion Constructor

        #region Event Handler

        private void RatingControl_Unloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= RatingControl_Unloaded;

            if (ratingPanel != null)
            {
                foreach (FrameworkElement element in ratingPanel.Children)
                {
                    element.MouseEnter -= this.StarHolder_MouseEnter;
                    element.MouseLeftButtonUp -= this.StarHolder_MouseLeftButtonUp;
                }
            }
        }

        #endregion Event Handler

        #region PropertyChangedEventHandler

        private static void RatingPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == e.OldValue)
            {
                return;
            }

            ((RatingControl)sender).SetRating();
        }

        #endregion PropertyChangedEventHandler

        #region Override Method

        static RatingControl()
        {
            // Makes WPF look up the default style, and with it the template that holds
            // ui_spnRating, by the RatingControl type key.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(RatingControl), new FrameworkPropertyMetadata(typeof(RatingControl)));
        }

        /// <summary>
        /// OnApplyTemplate
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // If the applied template has no StackPanel of that name, no handlers are attached and
            // SetRating does nothing.
            ratingPanel = this.Template.FindName("ui_spnRating", this) as StackPanel;

            if (ratingPanel != null)
            {
                foreach (FrameworkElement element in ratingPanel.Children)
                {
                    element.MouseEnter += this.StarHolder_MouseEnter;
                    element.MouseLeftButtonUp += this.StarHolder_MouseLeftButtonUp;
                }
            }

            // Draws the stars for a Rating that was set earlier, because the change callback could
            // not draw them before the panel existed.
            SetRating();
        }

        #endregion Override Method

        #region Method

        /// <summary>
        /// StarHolder_MouseLeftButtonUp
        /// </summary>
        public void StarHolder_MouseLeftButtonUp(Object sender, RoutedEventArgs e)
        {
            if (this.UseRating)
            {
                // e.Source must be a Path whose name ends in a digit; that digit times two becomes
                // Rating, so clicking the star ending in 4 sets 8, always a whole number of stars.
                string name = ((Path)e.Source).Name;
                string num = name.Substring(name.Length - 1);

                this.Rating = Convert.ToInt32(num) * 2;
            }
        }

        /// <summary>
        /// SetRating
        /// </summary>
        private void SetRating()
        {
            if (ratingPanel == null)
            {
                return;
            }

            // A remainder of 1 means one half star is due; the first star in panel order that is
            // not full uses it up, and the reset keeps any later star from also being half.
            int ratingState = this.Rating % 2;
            foreach (FrameworkElement element in ratingPanel.Children)
            {
                // Only the last character is read, so star numbers run 0 to 9, and a name that
                // doesn't end in a digit makes Convert throw FormatException.
                String elementName = element.Name.Substring(element.Name.Length - 1);
                int ratingValue = Convert.ToInt32(elementName);

                // IsBig only picks the style set; changing IsBig alone runs no callback, so the
                // stars change size at the next Rating change or template application.
                if (IsBig)
                {
                    // Big Rate인 경우
                    if ((this.Rating / 2) >= ratingValue)
                    {
                        // Rating 7 gives 7 / 2 = 3 under integer division, so the stars numbered 1
                        // to 3 take the full style and star 4 takes the half style.
                        element.Style = (Style)this.Resources["ui_stlBigRatingPathStyle"];
                    }
                    else if (ratingState == 1)
                    {
                        element.Style = (Style)this.Resources["ui_stlBigRatingPathHalfStyle"];
                        ratingState = 0;
                    }
                    else
                    {
                        element.Style = (Style)this.Resources["ui_stlBigUnRatingPathStyle"];
                    }
                }
                else
                {
                    // Small Rate인 경우
                    if ((this.Rating / 2) >= ratingValue)
                    {
                        element.Style = (Style)this.Resources["ui_stlRatingPathStyle"];
                    }
                    else if (ratingState == 1)
                    {
                        element.Style = (Style)this.Resources["ui_stlRatingPathHalfStyle"];
                        ratingState = 0;
                    }
                    else
                    {
                        element.Style = (Style)this.Resources["ui_stlUnRatingPathStyle"];
                    }
                }
            }
        }

        /// <summary>
        /// StarHolder_MouseEnter
        /// </summary>
        public void StarHolder_MouseEnter(Object sender, MouseEventArgs e)
        {
            // Only a drag with the left button held changes the rating, so hovering over the stars
            // leaves it as it is.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            if (UseRating)
            {
                string name = ((Path)e.Source).Name;
                string num = name.Substring(name.Length - 1);

                Rating = Convert.ToInt32(num) * 2;
            }
        }

        #endregion Method
    }
}
