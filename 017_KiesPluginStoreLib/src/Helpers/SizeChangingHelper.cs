/*
 * Toggles the popup window that holds an element between maximized and normal whenever the
 * IsPopupFullSize attached property on that element changes value. The new value itself is not
 * read: the KiesPopupFrame's IsFullScreenMode decides the direction and is flipped along with the
 * window state. For a UserControl, setting true and then false therefore maximizes and then
 * restores.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;
using Kies.UI.Util;

namespace Kies.Plugin.StoreLib.Helpers
{
    public class SizeChangingHelper
    {
        public static readonly DependencyProperty IsPopupFullSizeProperty = DependencyProperty.RegisterAttached("IsPopupFullSize", typeof(bool), typeof(SizeChangingHelper), new FrameworkPropertyMetadata(false, OnIsPopupFullSize));
        public static bool GetIsPopupFullSize( DependencyObject obj )
        {
            return (bool)obj.GetValue( IsPopupFullSizeProperty );
        }

        public static void SetIsPopupFullSize( DependencyObject obj, bool value )
        {
            obj.SetValue( IsPopupFullSizeProperty, value );
        }

        private static void OnIsPopupFullSize( DependencyObject obj, DependencyPropertyChangedEventArgs e )
        {
            var userControl = obj as UserControl;
            // Searches the visual parents for a KiesPopupFrame; without one, the change is logged
            // and ignored.
            object popupFrame = VisualTreeSearch.FindParentControlOfType(obj, typeof(KiesPopupFrame));
            

            if (null == popupFrame)
            {
                Kies.Interface.Util.KiesLogger.Log("[MS]KiesPopupFrame is null.");
                return;
            }

            if (!(popupFrame is KiesPopupFrame))
            {
                Kies.Interface.Util.KiesLogger.Log("[MS]KiesPopupFrame is null.");
                return;
            }

            // Leaving full screen requires the element to be a UserControl, whose margin is reset
            // to zero; other elements only log, and the window stays maximized.
            if((popupFrame as KiesPopupFrame).IsFullScreenMode)
            {
                
                if (null != userControl)
                {
                    userControl.Margin = new Thickness(0, 0, 0, 0);
                    (popupFrame as Window).WindowState = WindowState.Normal;
                    (popupFrame as KiesPopupFrame).IsFullScreenMode = false;
                }
                else
                {
                    Kies.Interface.Util.KiesLogger.Log("[MS][StoreLib][SizeChangingHelper]OnIsPopupFullSize, userControl is null.");
                }

            }
            else {
                (popupFrame as Window).WindowState = WindowState.Maximized;
                (popupFrame as KiesPopupFrame).IsFullScreenMode = true;
            }
        }
    }
}
