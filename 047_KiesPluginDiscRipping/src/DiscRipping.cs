/*
 * Hosts the audio CD plugin: the constructor builds a DiscRippingVM that holds this plugin,
 * LoadPlugin creates the view once, and the view's first Loaded event binds the view model and
 * starts it. UnloadPlugin defers view-model cleanup to the dispatcher, and outside full mode it
 * also tears down the view so the next load builds a new one. Disc commands from the host go
 * through the view model and become no-ops after Dispose clears it. Before the app closes, the rip
 * list's column headers and widths are saved to settings.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Threading;

using Kies.Plugin;
using Kies.Plugin.Properties;
using Kies.Locale.Resources;

namespace Kies.Plugin.DiscRipping
{
    /// <summary>
    /// 오디오 CD Plugin 인터페이스
    /// </summary>
    public class DiscRipping : Kies.Interface.Framework.PluginBase, Kies.Interface.Framework.IDiscHost
    {
        /// <summary>
        /// Backing store for PlaylistList, created on first read of that property.
        /// </summary>
        public ObservableCollection<Kies.Interface.Framework.IPluginPlaylist> _playlistList;

        /// <summary>
        /// 오디오 CD Plugin 생성자
        /// </summary>
        /// <param name="pluginHost">Host객체</param>
        public DiscRipping(Kies.Interface.Framework.IPluginHost pluginHost)
            :base(pluginHost)
        {
            this.PluginHost = pluginHost;
            this.PluginName = Kies.Locale.Resources.Res.MNU_AudioCD;
            this.PluginTreeIconPath = "pack://application:,,,/Kies.Theme;Component/Images/Main/sidebar_cd_icon.png";
            this.PluginTreeSelectedIconPath = "pack://application:,,,/Kies.Theme;Component/Images/Main/sidebar_cd_icon.png";
            // The view model receives this plugin instance, so it exists before any view and
            // outlives views removed by RemoveView.
            this.DiscRippingVM = new DiscRippingVM(this);
        }

        public Kies.Interface.MainUI.IPlayerControl Player
        {
            get
            {
                // Read through the host on every access, so it always reflects the host's current
                // player.
                return this.PluginHost.Player;
            }
        }

        public ObservableCollection<Kies.Interface.Framework.IPluginPlaylist> PlaylistList
        {
            get
            {
                // Lazy creation means PlaylistList never returns null, even though nothing in this
                // class adds items.
                if (this._playlistList == null)
                {
                    this._playlistList = new ObservableCollection<Kies.Interface.Framework.IPluginPlaylist>();
                }
                return this._playlistList;
            }
        }

        public Kies.Interface.Framework.IPluginPlaylist SelectedPlaylist { get; set; }

        /// <summary>
        /// FullMode에서 View를 Load 하는 메서드
        /// </summary>
        private void SetView()
        {
            // Only the first load, or a load after RemoveView has nulled MainView, creates a view;
            // otherwise the existing view is reused with its bindings intact.
            if (this.MainView == null)
            {
                // MainView_Loaded is handed to the view and later detaches itself from
                // MainView.Loaded, so binding and OnPluginLoaded run once per view instance.
                this.MainView = new DiscRippingView(new RoutedEventHandler(MainView_Loaded));
            }
        }

        /// <summary>
        /// MainView가 Load되었을때 이벤트 핸들러
        /// </summary>
        /// <param name="sender">이벤트가 발생한 object</param>
        /// <param name="e">이벤트 핸들러</param>
        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.MainView != null)
            {
                // The view model gets the view reference before it becomes the DataContext, and
                // OnPluginLoaded runs only after both are set.
                this.DiscRippingVM.SetView(this.MainView);
                this.MainView.DataContext = this.DiscRippingVM;
            }
            if (this.DiscRippingVM != null)
            {
                this.DiscRippingVM.OnPluginLoaded();
            }
            // Unsubscribing keeps a later Loaded event on the same view, such as after re-showing
            // it, from binding again and repeating OnPluginLoaded.
            this.MainView.Loaded -= MainView_Loaded;
        }

        /// <summary>
        /// MainView Null처리
        /// </summary>
        private void RemoveView()
        {
            if (this.MainView != null)
            {
                if (this.DiscRippingVM != null)
                {
                    // The view model drops its view first, then the DataContext and bindings are
                    // cleared, so nothing still points at the view when the reference is nulled
                    // and collection is forced.
                    this.DiscRippingVM.RemoveView();
                }
                this.MainView.DataContext = null;
                BindingOperations.ClearAllBindings(this.MainView);
                this.MainView = null;
                System.GC.Collect();
            }
        }

        /// <summary>
        /// 오디오CD Plugin의 ViewModel 객체
        /// </summary>
        public DiscRippingVM DiscRippingVM { get; set; }

        /// <summary>
        /// 자원해제
        /// </summary>
        public override void Dispose()
        {
            if (this.DiscRippingVM != null)
            {
                this.DiscRippingVM.Dispose();
            }
            // Nulling the view model makes the null checks in Eject, CanCel, IsAudioCD and
            // DriveLetter treat a disposed plugin as having nothing to act on.
            this.DiscRippingVM = null;
            base.Dispose();
        }

        /// <summary>
        /// Plugin 객체 복제
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // MemberwiseClone is shallow: the copy shares this instance's view model, view, host
            // and playlist collection.
            var obj = this.MemberwiseClone() as DiscRipping;
            return obj;
        }

        /// <summary>
        /// Plugin 초기화
        /// </summary>
        public override void LoadPlugin()
        {
            base.LoadPlugin();
            this.SetView();
        }

        /// <summary>
        /// Plugin 종료
        /// </summary>
        public override void UnloadPlugin()
        {
            base.UnloadPlugin();

            // Queued at ContextIdle, so it runs after pending higher-priority dispatcher work, and
            // UnloadPlugin returns before the view model is reset.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                if (this.DiscRippingVM != null)
                {
                    this.DiscRippingVM.ChangePlayListState(true);
                    this.DiscRippingVM.UnloadPlugin();
                }

                // FullMode가 아닌 경우 View DataContext 및 View 객체 null 처리
                if (this.PluginHost != null && this.PluginHost.IsKiesFullMode == false)
                {
                    // In full mode the view is kept, so SetView reuses it on the next LoadPlugin.
                    RemoveView();
                }
            }));
        }

        /// <summary>
        /// 드라이브 문자를 통한 오디오 여부 체크
        /// </summary>
        /// <param name="driveLetter">드라이브 문자</param>
        public bool IsAudioCD(string driveLetter)
        {
            // The disc check is skipped for an empty letter or a missing view model; any failure,
            // including an empty letter, is logged and returns false.
            if (!string.IsNullOrEmpty(driveLetter) && this.DiscRippingVM != null && this.DiscRippingVM.GetDiscHelper(driveLetter).IsAudioCD(driveLetter))
            {
                // Assigning through the property also asks the view model for the disc label.
                this.DriveLetter = driveLetter;
                return true;
            }
            this.KiesLogger.Log(driveLetter + ":\\ 는 Audio CD 가아닙니다.");
            return false;
        }

        /// <summary>
        /// Audio CD Eject 호출 메서드
        /// </summary>
        public void Eject()
        {
            if (this.DiscRippingVM != null)
            {
                this.DiscRippingVM.DiscEjectCommand_Execute();
            }
        }

        /// <summary>
        /// Audio CD Ripping Cancle 호출 메서드
        /// </summary>
        public void CanCel()
        {
            if (this.DiscRippingVM != null)
            {
                this.DiscRippingVM.CancelRipping();
            }
        }

        private string _driveLetter = string.Empty;
        public string DriveLetter
        {
            get
            {
                return _driveLetter;
            }
            set
            {
                // An empty value is stored without a label request.
                _driveLetter = value;
                if (!string.IsNullOrEmpty(_driveLetter) && this.DiscRippingVM != null)
                {
                    this.DiscRippingVM.GetDiscLabel(_driveLetter);
                }
            }
        }

        /// <summary>
        /// 재생목록이 선태되었을 때
        /// </summary>
        /// <param name="playlist">선텍된 재생목록</param>
        /// <param name="isSelected">선택여부</param>
        public void OnPlaylistSelected(Kies.Interface.Framework.IPluginPlaylist playlist, bool isSelected)
        {
        }

        /// <summary>
        /// 재생목록이 삭제될 때
        /// </summary>
        /// <param name="playlist">삭제된 재생목록</param>
        public void OnDeletePlaylist(Kies.Interface.Framework.IPluginPlaylist playlist)
        {
        }

        /// <summary>
        /// 재생목록의 이름이 변경될 때
        /// </summary>
        /// <param name="playlist">변경된 재생목록</param>
        /// <param name="newPlaylistName">변경된 이름</param>
        public void OnRenamePlaylist(Kies.Interface.Framework.IPluginPlaylist playlist, string newPlaylistName)
        {
        }

        /// <summary>
        /// 재생목록에 파일을 추가할 때
        /// </summary>
        /// <param name="playlist">재생목록</param>
        /// <param name="files">추가되는 파일</param>
        public void AddPlaylistItems(Kies.Interface.Framework.IPluginPlaylist playlist, string[] files)
        {
        }

        public void OnDragOver(object dropInfo, Kies.Interface.Framework.IPluginPlaylist playlist)
        {
        }

        public void OnDrop(object dropInfo, Kies.Interface.Framework.IPluginPlaylist playlist)
        {
        }

        public void OnStartDrag(object dragInfo, Kies.Interface.Framework.IPluginPlaylist playlist)
        {
            var di = dragInfo as GongSolutions.Wpf.DragDrop.DropInfo;
            if (di != null)
            {
                // Setting no drop effect prevents a drag started from this plugin's playlist from
                // moving or copying anything; other dragInfo types are ignored.
                di.Effects = DragDropEffects.None;
            }
        }
        public override bool IsReadyToClose()
        {

            // Saving needs both the settings collection and the static grid view; otherwise
            // nothing is written and closing proceeds.
            if (Kies.Plugin.Properties.Settings.Default.RipColumnHeader != null && DiscRippingView.view != null)
            {
                // Both lists are cleared and refilled in column order, so entry i of
                // RipColumnHeader and entry i of RipColumnHeaderSize describe the same column.
                Kies.Plugin.Properties.Settings.Default.RipColumnHeaderSize.Clear();
                Kies.Plugin.Properties.Settings.Default.RipColumnHeader.Clear();

                if (DiscRippingView.view != null)
                {
                    foreach (var item in DiscRippingView.view.Columns)
                    {
                        // Columns with no header are skipped in both lists, which keeps the two
                        // lists aligned.
                        if ((item as GridViewColumn).Header != null)
                        {
                            // The stored header is the resource name from GetResourceName, not the
                            // displayed header text.
                            Kies.Plugin.Properties.Settings.Default.RipColumnHeader.Add(((MainView as DiscRippingView).GetResourceName((item as GridViewColumn).Header.ToString())));
                            Kies.Plugin.Properties.Settings.Default.RipColumnHeaderSize.Add((item as GridViewColumn).Width);
                        }
                    }
                }

                try
                {
                    Kies.Plugin.Properties.Settings.Default.Save();
                }
                catch (Exception ex)
                {
                    // A failed save is only logged; the base result still decides whether closing
                    // may continue.
                    KiesLogger.Log(string.Format("[Disc Ripping] {0}", ex.ToString()));
                }
            }

            return base.IsReadyToClose();

        }
    }
}
