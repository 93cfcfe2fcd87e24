/*
 * Extends the list drop advisor with grid rules that run before the base format checks. Drops are
 * refused while a scan, delete or music update is running. They are also refused when the target
 * is not the album list bar and the playlist type is 2. Disabled media categories block payloads
 * carrying those flag bits. Device-browser mode and my-computer mode each short-circuit the
 * remaining rules. Among other contents payloads, only folders pass. The drag image varies with
 * the dynamic mouse-effect settings and with the DataTable name of the dragged rows, and is drawn
 * at 0.5 opacity.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections;
using System.Data;

using CalleVex.Common.Data;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.Services.FileServiceImpl;

namespace CalleVex.UI.Common
{
    public class XceedGridDropTargetAdvisor : ListDropTargetAdvisor
    {
        // variable
        private bool _canChangeMouseEffectDynamically;
        /// <summary>
        /// Consulted only when CanChangeMouseEffectDynamically is true.
        /// </summary>
        private bool _isMousdeEffecNoDrop;

        #region Property

        /// <summary>
        /// 마우스 커서 변경한다.
        /// </summary>
        public bool CanChangeMouseEffectDynamically
        {
            get { return this._canChangeMouseEffectDynamically; }
            set { this._canChangeMouseEffectDynamically = value; }
        }

        /// <summary>
        /// CanChangeMouseEffectDynamically이 true인 경우, 마우스 커서의 모양이 dnd 또는 drag 표시가 결정된다.
        /// </summary>
        public bool IsMousdeEffecNoDrop
        {
            get { return this._isMousdeEffecNoDrop; }
            set { this._isMousdeEffecNoDrop = value; }
        }

        /// <summary>
        /// IsWorkingScan, IsWorkingDelete and IsMusicUpdateRunning are set by the owner; any one of
        /// them being true rejects every drop.
        /// </summary>
        public bool IsWorkingScan
        {
            get;
            set;
        }

        public bool IsWorkingDelete
        {
            get;
            set;
        }

        public bool IsMusicUpdateRunning
        {
            get;
            set;
        }

        /// <summary>
        /// Checked with PlayListInfo: a named target other than "ui_lbxAlbumListBar" refuses drops
        /// when the playlist type is 2.
        /// </summary>
        public FrameworkElement TargetElement
        {
            get;
            set;
        }

        public PlayListProperty PlayListInfo
        {
            get;
            set;
        }

        public bool IsDeviceBrowser
        {
            get;
            set;
        }
        #endregion

        #region Public Method
        /// <summary>
        /// 생성자.
        /// </summary>
        public XceedGridDropTargetAdvisor()
        {

        }

        /// <summary>
        /// 마우스 커서 변경한다.
        /// </summary>
        public override UIElement GetVisualFeedback(System.Windows.IDataObject obj)
        {
            DraggedData draggedData = this.GetDraggedData(obj);

            FrameworkElement dragImage = null;
            if (CanChangeMouseEffectDynamically)
            {
                // The no-drop image overrides everything; otherwise contents payloads get an image
                // labelled with their table name and the rest get the plain image.
                dragImage = IsMousdeEffecNoDrop ?
                    DragHelper.GetNotDropImage(draggedData) :
                        (draggedData != null && draggedData.FileType == DragFileType.Contents) ? DragHelper.GetDragImage(draggedData, GetItemTypeName(draggedData.Data)) : DragHelper.GetDragImage(draggedData);

            }
            else
            {
                // The same choice as above, minus the no-drop image.
                dragImage = (draggedData != null && draggedData.FileType == DragFileType.Contents) ? DragHelper.GetDragImage(draggedData, GetItemTypeName(draggedData.Data)) : DragHelper.GetDragImage(draggedData);
            }

            // rectangle
            Type structType = dragImage.GetType();
            // Opacity 0.5 makes this image lighter than the base class's 0.7.
            Rectangle rect = new Rectangle
            {
                Width = (double)structType.GetProperty("Width").GetValue(dragImage, null),
                Height = (double)structType.GetProperty("Height").GetValue(dragImage, null),
                Fill = new VisualBrush(dragImage),
                Opacity = 0.5,
                IsHitTestVisible = false
            };

            return rect;
        }

        /// <summary>
        /// Only a DataRow at index 0 of a list gives a name. A non-list payload leaves item null
        /// and an empty list leaves item as the list, so both return an empty string.
        /// </summary>
        private static string GetItemTypeName(object draggedData)
        {
            IList list = draggedData as IList;
            object item = (list != null && list.Count > 0) ? list[0] : list;

            DataRow dataRow = item as DataRow;
            if (dataRow == null)
                return string.Empty;

            return dataRow.Table.TableName;
        }

        /// <summary>
        /// IsValidDataObject
        /// </summary>
        /// <param name="obj">DataObject(Drag)</param>
        /// <returns>bool(true or false)</returns>
        public override bool IsValidDataObject(System.Windows.IDataObject obj)
        {
            // A hard cast, so a payload that is not a DataObject throws here.
            DataObject eventData = (DataObject)obj;
            if (IsWorkingDelete || IsWorkingScan || IsMusicUpdateRunning
                || (TargetElement != null && TargetElement.Name != "ui_lbxAlbumListBar"
                && PlayListInfo != null && PlayListInfo.PlayListType == 2))
                return false;

            // The same literal as the base SupportedFormat set in the constructor.
            if (eventData.GetDataPresent("ListFormat")) // available
            {
                DraggedData draggedData = eventData.GetData("ListFormat") as DraggedData;
                EMediaType eMediaType = (EMediaType)draggedData.EMediaType;

                // Any flagged category that is disabled rejects the drop; e.g. a payload with
                // audio and photo bits is refused when photos are disabled, even if music is
                // enabled.
                if ((eMediaType & EMediaType.MT_AUDIO) > 0)
                {
                    if (this._isDisableMusic)
                        return false;
                }
                if ((eMediaType & EMediaType.MT_VIDEO) > 0)
                {
                    if (this._isDisableVideo)
                        return false;
                }
                if ((eMediaType & EMediaType.MT_PHOTO) > 0)
                {
                    if (this._isDisablePhoto)
                        return false;
                }

                // In device-browser mode, every media value except one exact combination is
                // accepted, and neither the folder rules nor the base checks apply.
                if (IsDeviceBrowser)
                {
                    if ((int)eMediaType != 0x1001000)
                        return true;

                    return false;
                }
                else
                {
                    // My-computer mode accepts immediately once the disable flags have passed.
                    if (_isMyComputerMode)
                        return true;

                    // Contents payloads pass only if they are, or contain anywhere in their list,
                    // a LocalFolder_ or DeviceFolder_.
                    if (draggedData.FileType == DragFileType.Contents)
                    {
                        IList list = draggedData.Data as IList;

                        if (list != null)
                        {
                            for (int i = 0; i < list.Count; i++)
                            {
                                if (list[i] is LocalFolder_)
                                    return true;
                                else if (list[i] is DeviceFolder_)
                                    return true;
                            }
                        }
                        else
                        {
                            // 폴더는 기기 영역에 드랍 될 수 있음
                            if (draggedData.Data is LocalFolder_)
                                return true;
                            else if (draggedData.Data is DeviceFolder_)
                                return true;
                        }
                        // Contents without a folder are rejected without reaching the base checks.
                        return false;
                    }
                    else if (draggedData.FileType == DragFileType.Music)
                    {
                        // Repeats the music flag check for payloads typed as Music; three exact
                        // media values are then refused, and other music falls through to the base
                        // checks.
                        if (this._isDisableMusic)
                            return false;

                        if ((int)eMediaType == 0x1000200 ||
                            (int)eMediaType == 0x1000100 ||
                            (int)eMediaType == 0x1000400)
                        {
                            // 해당 형식의 음악은 드랍을 막아 준다.
                            return false;
                        }
                    }
                    else if (draggedData.FileType == DragFileType.Image)
                    {
                        if (this._isDisablePhoto)
                            return false;
                    }
                    else if (draggedData.FileType == DragFileType.Video)
                    {
                        if (this._isDisableVideo)
                            return false;
                    }
                }
            }

            // Music, image and video payloads that passed, other file types, and payloads without
            // "ListFormat" all end with the base format checks.
            return base.IsValidDataObject(obj);
        }
        #endregion
    }
}
