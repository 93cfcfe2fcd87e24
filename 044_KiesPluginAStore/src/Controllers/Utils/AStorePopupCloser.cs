/*
 * Lets a view close a popup frame by setting an attached PopupResult value, for example from a
 * binding. A non-null value is copied to the window's DialogResult, and the window is then closed;
 * null does nothing.
 */
namespace Kies.Plugin.AStore.Controllers.Utils
{
  using System;
  using System.Windows;

  using Kies.UI.Dialogs;

  /// <summary>
  /// 팝업 윈도우를 강제로 닫기 위해 사용됨.
  /// </summary>
  public static class AStorePopupCloser
  {
    /// <summary>
    /// Typed bool?, so null means no result yet. The callback runs only when the value changes, so
    /// setting true twice closes the window once.
    /// </summary>
    public static readonly DependencyProperty PopupResultProperty
      = DependencyProperty.RegisterAttached("PopupResult",
      typeof(bool?),
      typeof(AStorePopupCloser),
      new PropertyMetadata(OnPopupResultChanged));

    private static void OnPopupResultChanged(DependencyObject d,
      DependencyPropertyChangedEventArgs e)
    {
      IPopupFrame kiesWindow = d as IPopupFrame;
      if (kiesWindow != null)
      {
        if (e.NewValue != null)
        {
          if (e.NewValue is Boolean)
          {
            kiesWindow.DialogResult = (Boolean)e.NewValue;
          }

          kiesWindow.Close();
        }
      }
    }

    /// <summary>
    /// 팝업윈도우의 SetPopupResult 프로퍼티를 셋팅한다.
    /// </summary>
    /// <param name="target">팝업윈도우</param>
    /// <param name="value">SetPopupResult 프로퍼티에 할당할 값</param>
    public static void SetPopupResult(Window target, Nullable<Boolean> value)
    {
      // Setting this on a Window that is not an IPopupFrame stores the value but closes nothing.
      target.SetValue(PopupResultProperty, value);
    }
  }
}
