/*
 * Shows a score as a row of stars by clipping a filled star image (imgLogo) to a width that grows
 * with the score, and can also show the score as text. Setting PRIVINIXMarksValue runs
 * MarksValueChangedCallBack, which calls SetEvaluationMarks to recompute the clip, copy the value
 * into PRIVINIXSelectedMarksValue and update the text. With PRIVINIXIsEstimate set, the Loaded
 * handler switches to big star images and subscribes a click handler that picks one of five scores
 * from the click's x position; Unloaded removes it. PRIVINIXIsEstimate and
 * PRIVINIXIsShowMarksValue are read in Loaded and SetEvaluationMarks, so they take effect only
 * when set before those run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace StoreUI_ko_KR.Common
{
    /// <summary>
    /// EvaluationMarksControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EvaluationMarksControl : UserControl
    {

        /// <summary>
        /// Holds the score to draw; each change redraws through MarksValueChangedCallBack. The
        /// default of 0.0 raises no callback, so the empty clip from the constructor covers that
        /// case.
        /// </summary>
        public static readonly DependencyProperty PRIVINIXMarksValueProviderProperty = DependencyProperty.RegisterAttached("PRIVINIXMarksValue", typeof(double), typeof(EvaluationMarksControl), new UIPropertyMetadata(0.0, MarksValueChangedCallBack));
        public double PRIVINIXMarksValue
        {
            get { return (double)GetValue(PRIVINIXMarksValueProviderProperty); }
            set { SetValue(PRIVINIXMarksValueProviderProperty, value); }
        }

        /// <summary>
        /// When true, the text is made visible on load and, in SetEvaluationMarks, hidden for a
        /// score of 0.0 and shown otherwise.
        /// </summary>
        public static readonly DependencyProperty PRIVINIXIsShowMarksValueProviderProperty = DependencyProperty.RegisterAttached("PRIVINIXIsShowMarksValue", typeof(bool), typeof(EvaluationMarksControl), new UIPropertyMetadata(false));
        public bool PRIVINIXIsShowMarksValue
        {
            get { return (bool)GetValue(PRIVINIXIsShowMarksValueProviderProperty); }
            set { SetValue(PRIVINIXIsShowMarksValueProviderProperty, value); }
        }

        /// <summary>
        /// Turns on rating input: a scale of 7.5 pixels per point instead of 6.5, big star images
        /// and click-to-rate.
        /// </summary>
        public static readonly DependencyProperty PRIVINIXIsEstimateProviderProperty = DependencyProperty.RegisterAttached("PRIVINIXIsEstimate", typeof(bool), typeof(EvaluationMarksControl), new UIPropertyMetadata(false));
        public bool PRIVINIXIsEstimate
        {
            get { return (bool)GetValue(PRIVINIXIsEstimateProviderProperty); }
            set { SetValue(PRIVINIXIsEstimateProviderProperty, value); }
        }

        /// <summary>
        /// Last chosen score, copied from PRIVINIXMarksValue or set by a click; it has no change
        /// callback, so setting it redraws nothing.
        /// </summary>
        public static readonly DependencyProperty PRIVINIXSelectedMarksValueProviderProperty = DependencyProperty.RegisterAttached("PRIVINIXSelectedMarksValue", typeof(double), typeof(EvaluationMarksControl), new UIPropertyMetadata(0.0));
        public double PRIVINIXSelectedMarksValue
        {
            get { return (double)GetValue(PRIVINIXSelectedMarksValueProviderProperty); }
            set { SetValue(PRIVINIXSelectedMarksValueProviderProperty, value); }
        }

        /// <summary>
        /// Forwards the new value to the instance whose property changed.
        /// </summary>
        private static void MarksValueChangedCallBack(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            if (args.Property.Name == "PRIVINIXMarksValue")
            {
                ((EvaluationMarksControl)property).SetEvaluationMarks((double)args.NewValue);
            }
        }


        public EvaluationMarksControl()
        {
            InitializeComponent();

            // An empty clip hides the filled star image until a score is set.
            RectangleGeometry clipAreaSetDefault = new RectangleGeometry(new Rect(0, 0, 0, 0));
            imgLogo.Clip = clipAreaSetDefault;
        }

        private void SetEvaluationMarks(double markValue)
        {
            double valorBigStarGrayImageWidth = 0.0;
            // Clip width is the score times pixels per point: a score of 8.0 gives 60 in estimate
            // mode and 52 otherwise.
            if (PRIVINIXIsEstimate)
            {
                valorBigStarGrayImageWidth = (markValue * 7.5);
            }
            else
            {
                valorBigStarGrayImageWidth = (markValue * 6.5);
            }

            RectangleGeometry clipArea = new RectangleGeometry(new Rect(0, 0, valorBigStarGrayImageWidth, 14));
            imgLogo.Clip = clipArea;
            PRIVINIXSelectedMarksValue = markValue;
            // One decimal place, so 7 shows as "7.0".
            this.txtEvaluationValue.Text = string.Format("{0:F1}", markValue);

            if (PRIVINIXIsShowMarksValue)
            {
                if (PRIVINIXSelectedMarksValue.Equals(0.0)) this.txtEvaluationValue.Visibility = Visibility.Collapsed;
                else this.txtEvaluationValue.Visibility = Visibility.Visible;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (PRIVINIXIsEstimate)
            {
                Utils.SetBindingImageSource(ref imgGray, "pack://application:,,,/StoreUI_ko_KR;component/Images/ImgPointBigStarGray.png");
                Utils.SetBindingImageSource(ref imgLogo, "pack://application:,,,/StoreUI_ko_KR;component/Images/ImgPointBigStar.png");
                this.txtEvaluationValue.Visibility = Visibility.Collapsed;
                this.photoCanvas.ToolTip = "평점을 클릭해 주십시오.";

                photoCanvas.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(photoCanvas_PreviewMouseLeftButtonDown);
            }

            // Runs after the estimate branch, so showing the value overrides the collapse above.
            if (PRIVINIXIsShowMarksValue) this.txtEvaluationValue.Visibility = Visibility.Visible;
        }

        private void ControlRoot_Unloaded(object sender, RoutedEventArgs e)
        {
            // A new delegate for the same method and instance compares equal, so this removes the
            // handler added in Loaded; without estimate mode there is nothing to remove and this
            // does nothing.
            photoCanvas.PreviewMouseLeftButtonDown -= new System.Windows.Input.MouseButtonEventHandler(photoCanvas_PreviewMouseLeftButtonDown);
        }

        void photoCanvas_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Canvas cavas = sender as Canvas;
            double MouseXPosition = e.GetPosition(cavas).X;
            double MouseYPosition = e.GetPosition(cavas).Y;

            // Maps x into five bands, each giving a score from 2 to 10 in steps of 2 and a fixed
            // fill width; for example x = 20 falls in the second band, giving 4.0 and a width of
            // 30.
            if (MouseXPosition > 0 && MouseXPosition < 14)
            {
                MouseXPosition = 14;
                PRIVINIXSelectedMarksValue = 2.0;
            }
            else if (MouseXPosition > 14 && MouseXPosition < 30)
            {
                MouseXPosition = 30;
                PRIVINIXSelectedMarksValue = 4.0;
            }
            else if (MouseXPosition > 30 && MouseXPosition < 45)
            {
                MouseXPosition = 45;
                PRIVINIXSelectedMarksValue = 6.0;
            }
            else if (MouseXPosition > 45 && MouseXPosition < 60)
            {
                MouseXPosition = 60;
                PRIVINIXSelectedMarksValue = 8.0;
            }
            else if (MouseXPosition > 60)
            {
                MouseXPosition = 77;
                PRIVINIXSelectedMarksValue = 10.0;
            }

            // This click path sets PRIVINIXSelectedMarksValue directly rather than PRIVINIXMarksValue, so
            // the change callback and the text do not run.
            RectangleGeometry clipArea = new RectangleGeometry(new Rect(0, 0, MouseXPosition, 14));
            imgLogo.Clip = clipArea;
        }
    }
}
