/*
 * Ebook plugin for a connected device that builds its view and view model and routes the host's
 * lifecycle, drag-and-drop and reload calls to that view model. The constructor links view and
 * view model through DataContext. Later overrides reach the view model only through a property
 * that Dispose clears, which is why each one checks it for null. IsReadyToClose writes the grid's
 * column layout and sort member to settings. DoBasicTest turns BAT action requests into calls on
 * the view model's test methods and always finishes in the base implementation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GongSolutions.Wpf.DragDrop;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.Plugin.DeviceCommonLib;

namespace Kies.Plugin.DeviceEbook
{
    public class DeviceEbookPlugin : DevicePluginBase
    {
        public DeviceEbookVM DeviceEbookVM { get; set; }

        public DeviceEbookPlugin(IPluginHost pluginHost, IDeviceHost deviceHost)
            : base(pluginHost, deviceHost)
        {
            this.PluginHost = pluginHost;
            this.PluginName = Res.MNU_EBOOK;
            this.PluginTreeIconPath = "pack://application:,,,/Kies.Theme;Component/Images/Main/sidebar_ebook_icon.png";
            this.MainView = new DeviceEbookView();
            // MainView must exist before the next line sets its DataContext to this view model.
            this.DeviceEbookVM = new DeviceEbookVM(this, false);
            this.MainView.DataContext = DeviceEbookVM;
        }

        public override void LoadPlugin()
        {
            if (this.DeviceEbookVM != null)
            {
                // The view model's load hook runs first. If the list was already fetched and items
                // were added, only metadata is refreshed; otherwise SetContentsInfo runs. The base
                // load runs after either branch.
                this.DeviceEbookVM.OnPluginLoaded();

                if (this.DeviceEbookVM.IsListed && this.DeviceEbookVM.IsItemsAdded)
                    this.DeviceEbookVM.GetMetaData();
                else
                    this.DeviceEbookVM.SetContentsInfo();
            }

            base.LoadPlugin();
        }

        public override void UnloadPlugin()
        {
            if (this.DeviceEbookVM != null)
            {
                this.DeviceEbookVM.UnloadMainMenuCommand();
            }

            base.UnloadPlugin();
        }

        public override void DragOver(object dropInfo)
        {
            // Only GongSolutions DropInfo objects are forwarded; any other object is ignored
            // without error.
            if (dropInfo != null && dropInfo is DropInfo)
            {
                if (this.DeviceEbookVM != null)
                {
                    this.DeviceEbookVM.DragOver(dropInfo as DropInfo);
                }
            }
        }

        public override void Drop(object dropInfo)
        {
             if (dropInfo != null && dropInfo is DropInfo)
            {
                if (this.DeviceEbookVM != null)
                {
                    this.DeviceEbookVM.Drop(dropInfo as DropInfo);
                }
            }
        }

        public override bool IsReadyToClose()
        {
             // Both settings lists are cleared and rebuilt in column order, and a column with no
             // header is skipped in both, so ColumnHeaders[i] and ColumnHeaderSize[i] always
             // describe the same column. If the static view is null, the lists are saved empty.
             if (Properties.Settings.Default.ColumnHeaders != null)
            {
                Properties.Settings.Default.ColumnHeaderSize.Clear();
                Properties.Settings.Default.ColumnHeaders.Clear();

                if (DeviceEbookView.view != null)
                {
                    foreach (var column in DeviceEbookView.view.Columns)
                    {
                        if ((column as GridViewColumn).Header != null)
                        {
                            // The stored value is what GetResourceName returns for the header
                            // text, not the text itself.
                            Properties.Settings.Default.ColumnHeaders.Add((this.MainView as DeviceEbookView).GetResourceName((column as GridViewColumn).Header.ToString()));
                            Properties.Settings.Default.ColumnHeaderSize.Add((column as GridViewColumn).Width);
                        }
                    }
                }
                Properties.Settings.Default.Save();
            }

            // The sort member is saved whether or not the column settings exist.
            var ebookView = this.MainView as DeviceEbookView;
            ebookView.SaveEbookSortMember();
            return base.IsReadyToClose();
        }

        /// <summary>
        /// A non-empty single File takes precedence, and FileList is then ignored. For example,
        /// File "a" plus a FileList of three gives a one-item list. The result is never null and is
        /// empty when Parameter is null or both fields are empty.
        /// </summary>
        List<String> GetRequestFileList(ActionRequest request)
        {
            List<String> ret = new List<string>();
            if (request.Parameter != null)
            {
                if (!String.IsNullOrEmpty(request.Parameter.File))
                {
                    ret.Add(request.Parameter.File);
                }
                else if (request.Parameter.FileList != null && request.Parameter.FileList.Count > 0)
                {
                    foreach (String file in request.Parameter.FileList)
                    {
                        ret.Add(file);
                    }
                }
            }

            return ret;
        }

        public override bool DoBasicTest(ActionRequest request)
        {
            List<String> fileList = null;
            fileList = GetRequestFileList(request);

            if (this.DeviceEbookVM == null)
            {
                return base.DoBasicTest(request);
            }

            // If the device lacks ebook metadata support, an incompatible-device error is sent at
            // once and no action is dispatched.
            if (!this.DeviceHelper.CheckSupportApp(DeviceServiceEnum.MSG_APP_GET_EBOOK_METADATA))
            {
                ActionResponse response = new ActionResponse();
                response.ActionID = request.ActionID;
                response.Parameter.ErrorCode = BATErrorCode.BAT_ERROR_INCOMPATIBLE_DEVICE;

                PluginHost.SendBATResult(response);

                return base.DoBasicTest(request);
            }

            this.BatActionID = request.ActionID;

            switch (request.Action)
            {
                case BATAction.BAT_GET_EBOOK_LIST:
                    {
                        this.DeviceEbookVM.BATListTest(EContentsType.CONTENTS_TYPE_EBOOK);
                        break;
                    }
                case BATAction.BAT_START_EBOOK_IMPORT:
                    {
                        // A folder takes precedence over the request's file list. If the directory
                        // yields no array, the test ends with a cannot-open-file error instead of
                        // importing.
                        string folder = request.Parameter.Folder;
                        if (!string.IsNullOrEmpty(folder))
                        {
                            string[] files = this.DeviceEbookVM.GetFilesFromDirectory(request.Parameter.Folder);
                            if (files != null)
                            {
                                this.DeviceEbookVM.BATImportTest(files, request.Parameter.Playlist);
                            }
                            else
                            {
                                this.DeviceEbookVM.EndTest(BATErrorCode.BAT_ERROR_CANNOT_OPEN_FILE, string.Empty);
                            }
                        }
                        else
                        {
                            this.DeviceEbookVM.BATImportTest(fileList.ToArray(), request.Parameter.Playlist);
                            this.DeviceEbookVM.BatActionID = request.ActionID;
                        }
                        break;
                    }
                case BATAction.BAT_START_EBOOK_DELETE:
                    {
                        this.DeviceEbookVM.BATDeleteTest(fileList, EMediaType.MEDIA_TYPE_EBOOK);
                        break;
                    }
                case BATAction.BAT_START_EBOOK_DELETE_ALL:
                    {
                        this.DeviceEbookVM.BATDeleteAllTest(EMediaType.MEDIA_TYPE_EBOOK);
                        break;
                    }
                case BATAction.BAT_START_EBOOK_EXPORT:
                    {
                        // Export starts only with at least one file and a destination folder;
                        // otherwise this request starts nothing. Actions without a case fall
                        // through to the base call.
                        if (request.Parameter != null && fileList.Count > 0 && !string.IsNullOrEmpty(request.Parameter.Folder))
                        {
                            this.DeviceEbookVM.BATExportTest(fileList.ToArray(), request.Parameter.Folder, EMediaType.MEDIA_TYPE_EBOOK);
                        }
                        break;
                    }
            }

            return base.DoBasicTest(request);
        }

        public override void Dispose()
        {
            if (this.DeviceEbookVM != null)
            {
                this.DeviceEbookVM.Dispose();
            }
            // Clearing the reference after Dispose makes every later override skip its view model
            // calls.
            this.DeviceEbookVM = null;
            base.Dispose();
        }

        public override void NeedReload()
        {
            if (this.DeviceEbookVM != null)
            {
                // With IsListed false, the next LoadPlugin takes the SetContentsInfo branch
                // instead of GetMetaData.
                this.DeviceEbookVM.IsListed = false;
                this.DeviceEbookVM.InitListFlag();
            }
        }

        public override void SetListedStatus()
        {
            if (this.DeviceEbookVM != null)
            {
                // With IsListed true and items already added, the next LoadPlugin refreshes
                // metadata only.
                this.DeviceEbookVM.IsListed = true;
            }
        }

        public override void GetMetadata()
        {
            if (this.DeviceEbookVM != null)
            {
                this.DeviceEbookVM.GetMetaData();
            }
        }

        public override void ShowLoadingAnimation(bool Active)
        {
            if (this.DeviceEbookVM != null)
            {
                this.DeviceEbookVM.ShowLoadingAnimation = Active;
            }
        }
    }
}
