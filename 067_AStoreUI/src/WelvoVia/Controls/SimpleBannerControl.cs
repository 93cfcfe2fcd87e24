/*
 * Shows a clickable banner image and acts on clicks. ImageUri is turned into an ImageSource for
 * the template's PART_Image. A click with a non-empty GoUri either opens that address through
 * Process.Start or raises a GoToPage event through AStoreUI.GenerateEvent. BannerType picks the
 * path: empty or "false" means an external web page, and any other value means a page inside the
 * app. The image is set from two places because the template part may not exist yet when ImageUri
 * changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

using System.Diagnostics;
using WelvoVia.Common;
using AStoreUI;

namespace WelvoVia.Controls
{
    [TemplatePart(Name = "PART_Image", Type = typeof(Image))] 
    public class SimpleBannerControl : ButtonBase
    {
        #region Private Data


        /// <summary>
        /// Set by OnApplyTemplate; it stays null until the template is applied, or if the template
        /// has no Image named PART_Image.
        /// </summary>
        private Image typicalImage;


        #endregion

        #region Public Members

        #region Dependency Properties

        public static readonly DependencyProperty ImageUriProperty =
            DependencyProperty.Register("ImageUri", typeof(string), typeof(SimpleBannerControl), new PropertyMetadata(ImageUriPropertyChanged));

        public string ImageUri
        {
            get { return (string)GetValue(ImageUriProperty); }
            set { SetValue(ImageUriProperty, value); }
        }

        public static readonly DependencyProperty GoUriProperty =
                    DependencyProperty.Register("GoUri", typeof(string), typeof(SimpleBannerControl), new PropertyMetadata());

        public string GoUri
        {
            get { return (string)GetValue(GoUriProperty); }
            set { SetValue(GoUriProperty, value); }
        }

        public static readonly DependencyProperty BannerTypeProperty =
                    DependencyProperty.Register("BannerType", typeof(string), typeof(SimpleBannerControl), new PropertyMetadata());

        /// <summary>
        /// 이벤트유형 2가지있음. 별도로 웹페이지로 이동, 앱내페이지로 이동.
        /// BannerType : false 이면 별도로 웹페이지 띄우기 (값이 없으면 false)
        /// BannerType : 그 외의 값이면 앱내페이지 이동
        /// </summary>
        public string BannerType
        {
            get { return (string)GetValue(BannerTypeProperty); }
            set { SetValue(BannerTypeProperty, value); }
        }

        #endregion

        #endregion

        #region Constructors

        static SimpleBannerControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SimpleBannerControl), new FrameworkPropertyMetadata(typeof(SimpleBannerControl)));
        }

        #endregion

        #region Event Handlers

        private static void ImageUriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;
            SimpleBannerControl control = d as SimpleBannerControl;

            // Before the template is applied, typicalImage is null and this change is skipped;
            // OnApplyTemplate later loads whatever ImageUri holds by then.
            if ((control != null) && (control.typicalImage != null))
            {
                ImageSourceConverter c = new ImageSourceConverter();
                // ConvertFromString throws on a string it cannot turn into an image; the empty
                // catch leaves the previous Source in place.
                try
                {                    
                    control.typicalImage.Source = c.ConvertFromString(control.ImageUri) as ImageSource;
                }
                catch
                {
                }
            }

        }

        #endregion

        #region Override
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            typicalImage = this.Template.FindName("PART_Image", this) as Image;
            if (typicalImage != null)
            {                
                ImageSourceConverter c = new ImageSourceConverter();
                try
                {                    
                    // This uses a direct cast where the change handler uses an as-cast; either
                    // way, a failed conversion ends in the empty catch and the image stays unset.
                    typicalImage.Source = (ImageSource)c.ConvertFromString(ImageUri);
                }
                catch
                {

                }
            }
        }

        protected override void OnClick()
        {
            base.OnClick();

            // With no target the click does only the base behaviour, so Click handlers still run.
            if (string.IsNullOrEmpty(GoUri)) return;
            if (string.IsNullOrEmpty(BannerType))
            {
                // This writes "false" back into the dependency property, so after the first click
                // an unset BannerType stays "false".
                BannerType = "false";
            }

            // Equals is case-sensitive, so "False" or "FALSE" takes the in-app branch.
            if (BannerType.Equals("false"))
            {
                Uri target;
                // Only absolute http or https addresses reach Process.Start; a relative path or a
                // file URI makes the click return silently.
                if (!Uri.TryCreate(GoUri, UriKind.Absolute, out target)
                    || (target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps)) return;
                System.Diagnostics.Process.Start(GoUri);
            }
            else
            {
                // Param1 carries the target and Param3 is fixed to "N"; Param2 keeps its default,
                // and this control is passed as the sender.
                AStoreEventArgs argsEvent = new AStoreEventArgs();
                argsEvent.EventName = "GoToPage";
                argsEvent.Param1 = GoUri;
                argsEvent.Param3 = "N";

                AStoreUI.AStoreUI.GenerateEvent(this, argsEvent);
            }
        }            
        #endregion
    }
}
