/*
 * Shows one download or install status entry as a control whose look changes with its status.
 * Setting StatusValue raises StatusValueChanged, which calls SetDataTemplate to assign a Style
 * found by resource key. The static constructor makes the default style lookup use this type's own
 * key, and the per-status styles then replace that style as StatusValue changes.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Views.Controls;
using Kies.Plugin.AStore.Controllers;

namespace Kies.Plugin.AStore.Views.Controls
{
    public class DownloadStatusListItem : Control
    {
        #region Dependency Property Definition

        /// <summary>
        /// The property is registered without a default value, so the enum's default value applies.
        /// The change callback is not raised for that default, so no status Style is applied until
        /// StatusValue is first set to a different value.
        /// </summary>
        public static readonly DependencyProperty StatusValueProperty =
            DependencyProperty.Register("StatusValue",
            typeof(SideLoadingStatus), typeof(DownloadStatusListItem),
            new PropertyMetadata(new PropertyChangedCallback(StatusValueChanged)));

        #endregion


        #region  Property Definition
        public SideLoadingStatus StatusValue
        {
            get { return (SideLoadingStatus)GetValue(StatusValueProperty); }
            set { SetValue(StatusValueProperty, value); }
        }
        #endregion

        public DownloadStatusListItem()
            : base()
        {
        }

        static DownloadStatusListItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DownloadStatusListItem), new FrameworkPropertyMetadata(typeof(DownloadStatusListItem)));
        }

        private static void StatusValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != e.NewValue)
            {
                // If d is some other type, the cast yields null and no restyle happens.
                var self = d as DownloadStatusListItem;

                if (null != self)
                {
                    self.SetDataTemplate();
                }
            }
        }

        private void SetDataTemplate()
        {
            switch (this.StatusValue)
            {
                // Each case looks up its key from this element upward through the resources. If
                // the key is missing or is not a Style, TryFindResource or the cast yields null,
                // and Style is set to null.
                case SideLoadingStatus.Ready:
                    this.Style = this.TryFindResource("ui_stlDownloadStatusItemReady") as Style;
                    break;

                case SideLoadingStatus.NotInstalled:
                    this.Style = this.TryFindResource("ui_stlDownloadStatusItemNotInstalled") as Style;
                    break;

                case SideLoadingStatus.Download:
                // Download and Sideloading share one style.
                case SideLoadingStatus.Sideloading:
                    this.Style = this.TryFindResource("ui_stlDownloadStatusItemDownload") as Style;
                    break;

                case SideLoadingStatus.Install:
                    this.Style = this.TryFindResource("ui_stlDownloadStatusItemInstall") as Style;
                    break;

                case SideLoadingStatus.Installed:
                    this.Style = this.TryFindResource("ui_stlDownloadStatusItemInstalled") as Style;
                    break;

                case SideLoadingStatus.Error:
                    this.Style = this.TryFindResource("ui_stlDownloadStatusItemError") as Style;
                    break;

                // Any other status leaves the current Style unchanged.
                default:
                    break;
            }
        }
    }
}
