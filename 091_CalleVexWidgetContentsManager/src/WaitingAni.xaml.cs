/*
 * Loading indicator that runs the ui_stbLoading storyboard only while the control is visible and
 * in the tree. Visibility changes start and stop it, and loading and unloading attach or detach
 * that handler.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CalleVex.Widget.ContentsManager
{
    public partial class WaitingAni : UserControl
    {
        public WaitingAni()
        {            
            InitializeComponent();
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(WaitingAni_IsVisibleChanged);
            this.Loaded += new RoutedEventHandler(WaitingAni_Loaded);
            this.Unloaded += new RoutedEventHandler(WaitingAni_Unloaded);
        }

        /// <summary>
        /// The constructor already attached the handler; removing it first keeps it attached
        /// exactly once when the control is loaded again after an unload.
        /// </summary>
        void WaitingAni_Loaded(object sender, RoutedEventArgs e)
        {
            this.IsVisibleChanged -= WaitingAni_IsVisibleChanged;
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(WaitingAni_IsVisibleChanged);
            if (this.IsVisible)
            {
                (this.FindResource("ui_stbLoading") as Storyboard).Begin();
            }
        }

        /// <summary>
        /// Stops and removes the storyboard and detaches the visibility handler so an unloaded
        /// control no longer runs it.
        /// </summary>
        void WaitingAni_Unloaded(object sender, RoutedEventArgs e)
        {
            (this.FindResource("ui_stbLoading") as Storyboard).Stop();
            (this.FindResource("ui_stbLoading") as Storyboard).Remove();
            this.IsVisibleChanged -= WaitingAni_IsVisibleChanged;
        }

        void WaitingAni_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                (this.FindResource("ui_stbLoading") as Storyboard).Begin();
            }
            else
            {
                (this.FindResource("ui_stbLoading") as Storyboard).Stop();
            }
        }

        /// <summary>
        /// Write-only: the text goes straight into the message block and cannot be read back.
        /// </summary>
        public string WaitMessage
        {
            set
            {
                this.ui_tbkMessage.Text = value;
            }
        }
    }
}
