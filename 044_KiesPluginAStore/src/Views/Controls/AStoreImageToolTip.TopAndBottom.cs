/*
 * Defines the captions, album names and image paths for the top and bottom halves of
 * AStoreImageToolTip as string dependency properties, so they can be bound from XAML. SetImage
 * reads the two image paths and puts them into the Image elements named ui_imgTop and ui_imgBottom
 * in the applied control template. The properties are registered without a change callback, so
 * setting TopImage or BottomImage does not update the pictures by itself. The images change only
 * when SetImage runs, and it must run after the template has been applied.
 */
using System.Windows.Media;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Controls
{
    public partial class AStoreImageToolTip
    {
        #region [DependencyProperties]
        /// <summary>
        /// 상단앨범명 Caption을 설정하는 DependencyProperty
        /// </summary>
        public static readonly DependencyProperty TopTitleProperty = DependencyProperty.Register("TopTitle"      , typeof(string),
                                                                                                 typeof(AStoreImageToolTip), new PropertyMetadata());
        /// <summary>
        /// 상단앨범명을 설정하는 DependencyProperty
        /// </summary>
        public static readonly DependencyProperty TopContentProperty = DependencyProperty.Register("TopContent"    , typeof(string),
                                                                                                 typeof(AStoreImageToolTip), new PropertyMetadata());
        /// <summary>
        /// 하단앨범명 Caption를 설정하는 DependencyProperty
        /// </summary>
        public static readonly DependencyProperty BottomTitleProperty = DependencyProperty.Register("BottomTitle"   , typeof(string),
                                                                                                 typeof(AStoreImageToolTip), new PropertyMetadata());
        /// <summary>
        /// 하단앨범명을 설정하는 DependencyProperty
        /// </summary>
        public static readonly DependencyProperty BottomContentProperty = DependencyProperty.Register("BottomContent" , typeof(string),
                                                                                                 typeof(AStoreImageToolTip), new PropertyMetadata());
        /// <summary>
        /// 상단이미지를 설정하는 DependencyProperty
        /// </summary>
        public static readonly DependencyProperty TopImageProperty = DependencyProperty.Register("TopImage"        , typeof(string),
                                                                                                 typeof(AStoreImageToolTip), new PropertyMetadata());
        /// <summary>
        /// 하단이미지를 설정하는 DependencyProperty
        /// </summary>
        public static readonly DependencyProperty BottomImageProperty = DependencyProperty.Register("BottomImage"  , typeof(string),
                                                                                                 typeof(AStoreImageToolTip), new PropertyMetadata());
        #endregion
        #region [Properties]
        /// <summary>
        /// 상단앨범명 Caption
        /// </summary>
        public string TopTitle
        {
            get { return (string)GetValue(TopTitleProperty); }
            set { SetValue(TopTitleProperty, value);         } 
        }
        /// <summary>
        /// 상단앨범명
        /// </summary>
        public string TopContent
        {
            get { return (string)GetValue(TopContentProperty); }
            set { SetValue(TopContentProperty, value);         }
        }
        /// <summary>
        /// 하단앨범명 Caption
        /// </summary>
        public string BottomTitle
        {
            get { return (string)GetValue(BottomTitleProperty); }
            set { SetValue(BottomTitleProperty, value);         }
        }
        /// <summary>
        /// 하단앨범명
        /// </summary>
        public string BottomContent
        {
            get { return (string)GetValue(BottomContentProperty); }
            set { SetValue(BottomContentProperty, value);         }
        }
        /// <summary>
        /// 상단이미지
        /// </summary>
        public string TopImage
        {
            // Holds a path or URI string, not an ImageSource; it is converted only inside
            // SetImage.
            get { return (string)GetValue(TopImageProperty); }
            set { SetValue(TopImageProperty, value);         }
        }
        /// <summary>
        /// 하단이미지
        /// </summary>
        public string BottomImage
        {
            get { return (string)GetValue(BottomImageProperty); }
            set { SetValue(BottomImageProperty, value);         }
        }

#endregion
#region [Constructors]                
#endregion
#region [Methods]
        /// <summary>
        /// Copies TopImage and BottomImage into the template's Image elements. Each half is handled
        /// on its own, so a missing element or an empty path on one side does not stop the other
        /// side from loading.
        /// </summary>
        private void SetImage()
        {
            var converter = new ImageSourceConverter();

            // Template.FindName needs a control template to be set on this control. It returns
            // null when no element has that name, and the as-cast also gives null when the element
            // is not an Image; in either case that half is skipped below.
            var ui_top    = this.Template.FindName("ui_imgTop",    this) as Image;
            var ui_bottom = this.Template.FindName("ui_imgBottom", this) as Image;    
            // ConvertFromString turns the string into an ImageSource through ImageSourceConverter.
            // A null or empty path leaves that image unset; an unreadable path makes the conversion throw here.
            if (ui_top != null && !string.IsNullOrEmpty(this.TopImage))         ui_top.Source = converter.ConvertFromString(this.TopImage) as ImageSource;
            // The bottom image follows the same rules as the top one, so a failure converting
            // TopImage throws before BottomImage is tried.
            if (ui_bottom != null && !string.IsNullOrEmpty(this.BottomImage))   ui_bottom.Source = converter.ConvertFromString(this.BottomImage) as ImageSource;
        }
        #endregion                                                                     
    }
}
