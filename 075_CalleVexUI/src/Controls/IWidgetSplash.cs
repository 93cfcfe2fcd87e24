/*
 * Contract for a widget splash: show, hide, ask whether it is shown, and hold the widget name and
 * startup Rect.
 */
namespace CalleVex.UI.Controls
{
   
    #region namespaceList

    using System.Windows;
    using System.Windows.Controls;

    #endregion namespaceList

    public interface IWidgetSplash
    {
        void SplashShow();

        void SplashHide();

        bool IsSplashShow();

        string WidgetName { get; set; }

        Rect StartupRect { get; set; }

    }
}
