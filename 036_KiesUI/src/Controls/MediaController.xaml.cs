/*
 * Shows the active player's state and lets the user control it by keeping its next, previous and
 * size buttons in step with the player held by an IPluginHost. SetPluginHost must be called first,
 * because every handler does nothing while the host is null. The Loaded handler runs once: it
 * hooks the progress slider and binds IsRefresh two-way to the DataContext. The IsRefresh callback
 * triggers a relayout of the control and its buttons, then resets the flag. RemoveEvents undoes
 * the Loaded setup, clears the combo box and slider values, and drops the host.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia.MediaPlay;

namespace Kies.UI.Controls
{
    /// <summary>
    /// 외부(플레이가능 리스트, 앨범, 재생목록 등) 등에서 미디어를 컨트롤하고
    /// 활성화된 상태인 현재의 재생 상태를 출력할 수 있는 컨트롤입니다
    /// </summary>
    public partial class MediaController : UserControl
    {
        /// <summary>
        /// Null until SetPluginHost runs and again after RemoveEvents; the slider and playlist
        /// handlers return early while it is null.
        /// </summary>
        private IPluginHost _pluginHost;

        public MediaController()
        {
            InitializeComponent();

            Loaded += new RoutedEventHandler(MediaController_Loaded);
        }

        #region Dependency Properties
        public static readonly DependencyProperty IsRefreshProperty =
       DependencyProperty.Register("IsRefresh", typeof(bool), typeof(MediaController),
      new PropertyMetadata(false, new PropertyChangedCallback(IsNeedListViewRefreshCall)));

        /// <summary>
        /// Runs on every IsRefresh change; only a change to true leads to a relayout.
        /// </summary>
        private static void IsNeedListViewRefreshCall(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var galsaren = o as MediaController;
            if (galsaren != null)
            {
                if (galsaren.IsRefresh)
                {
                    galsaren.IsRefreshBack();
                }
            }
            // Resetting to false re-enters this callback with false, which does nothing, and the
            // two-way binding pushes false back to the source, so the source can set true again
            // and cause another change.
            galsaren.IsRefresh = false;
        }

        public bool IsRefresh
        {
            get { return (bool)GetValue(IsRefreshProperty); }
            set { SetValue(IsRefreshProperty, value); }
        }

        /// <summary>
        /// Forces a synchronous layout pass on the control and then on the next and previous
        /// buttons.
        /// </summary>
        public void IsRefreshBack()
        {
            UpdateLayout();
            ui_ibtNext.UpdateLayout();
            ui_ibtPrev.UpdateLayout();
        }
        #endregion Dependency Properties


        /// <summary>
        /// Tears down the Loaded setup, so Loaded is unsubscribed again here in case the control
        /// was never loaded.
        /// </summary>
        public void RemoveEvents()
        {
            if (ui_combo != null)
            {
                ui_combo.ClearValue(FrameworkElement.DataContextProperty);
                ui_combo.ClearValue(ItemsControl.ItemsSourceProperty);
                ui_combo.ClearValue(FrameworkElement.StyleProperty);
                ui_combo.ClearValue(Control.TemplateProperty);
                ui_combo.ClearValue(ComboBox.TextProperty);
                ui_combo.ClearValue(ItemsControl.ItemContainerStyleProperty);
                ui_combo.ClearValue(ItemsControl.ItemTemplateProperty);
                ui_combo.ClearValue(Selector.SelectedIndexProperty);
                ui_combo.ClearValue(Selector.SelectedItemProperty);
                ui_combo.ClearValue(Selector.SelectedValuePathProperty);
                ui_combo.ClearValue(Selector.SelectedValueProperty);
            }
            ui_sldPlayProgress.ClearValue(FrameworkElement.StyleProperty);
            ui_sldPlayProgress.ValueChanged -= SldPlayProgress_ValueChanged;
            
            _pluginHost = null;
            Loaded -= MediaController_Loaded;
        }

        private void MediaController_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first makes this setup run once, even if the control is unloaded and
            // loaded again.
            Loaded -= MediaController_Loaded;
            ui_sldPlayProgress.ValueChanged += SldPlayProgress_ValueChanged;
            // A path with no explicit source resolves against the DataContext's IsRefresh
            // property; TwoWay lets the reset to false flow back.
            var binding = new Binding("IsRefresh");
            binding.Mode = BindingMode.TwoWay;
            SetBinding(IsRefreshProperty, binding);
        }


        private void SldPlayProgress_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Only acts while the previous slider value is below 2; all later progress changes
            // skip the check.
            if (e.OldValue < 2)
            {//first load
                if (_pluginHost != null)
                {
                    if (_pluginHost.Player.VideoViewVisibility == Visibility.Visible)
                    {//enable VideoPlayer FullScreenButton
                        // Once the size button is enabled, further calls return here without
                        // touching it.
                        if (ui_itbSize.IsEnabled) return;

                        ui_itbSize.IsEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// The work is queued on the application's dispatcher so the buttons are updated on the UI
        /// thread. Each IsEnabled is written only when it differs from the player's current flag.
        /// </summary>
        private void Player_PlayListProviderChanged(IPlayListControl arg1)
        {
            if (_pluginHost == null || Application.Current == null) return;

            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                                  {
                                                                      if (_pluginHost.Player.IsEnableNextButton
                                                                          != ui_ibtNext.IsEnabled)
                                                                      {
                                                                          ui_ibtNext.IsEnabled = _pluginHost.Player.IsEnableNextButton;
                                                                      }
                                                                      if (_pluginHost.Player.IsEnablePrevButton
                                                                          != ui_ibtPrev.IsEnabled)
                                                                      {
                                                                          ui_ibtPrev.IsEnabled = _pluginHost.Player.IsEnablePrevButton;
                                                                      }
                                                                  }));
        }

        public void SetPluginHost(IPluginHost pluginHost)
        {
            _pluginHost = pluginHost;
        }

        public void ui_mouseDownEvent(object sender, RoutedEventArgs e)
        {
            // Checks the element directly under the mouse. When it is the image named
            // ui_volume_bar_bg and has a source, the event is marked handled so it goes no
            // further.
            var img = Mouse.DirectlyOver as Image;
            if (img != null)
            {
                if (img.Source != null)
                {
                    if (img.Name.Equals("ui_volume_bar_bg")) e.Handled = true;
                }
            }
        }
    }
}
