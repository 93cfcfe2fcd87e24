/*
 * Decides whether dragged data may be dropped on a device list and, once dropped, hands it to the
 * target control. IsValidDataObject accepts only data carrying one of eight named formats. Outside
 * my-computer mode, the dragged media type must also match an entry of _IsTransferFormatList.
 * OnDropCompleted then forwards the drop to TargetUI.
 */
using System.Collections.ObjectModel;
using System.Windows;
using CalleVex.Media;
using CalleVex.UI.Common;

namespace CalleVex.UI.Controls
{
    internal class DeviceCtrlDropTargetAdvisor : ListDropTargetAdvisor
    {
        /// <summary>
        /// Media types this target accepts. It must be set before a check outside my-computer mode
        /// reaches the loop that iterates it.
        /// </summary>
        public ObservableCollection<EMediaType> _IsTransferFormatList;

        public override void OnDropCompleted(IDataObject obj, Point dropPoint)
        {
            // Targets that don't implement IDropable ignore the drop.
            IDropable objD = TargetUI as IDropable;
            if (null != objD)
            {
                objD.DropTargetControl(obj, dropPoint);
            }
            return;
        }

        public override bool IsValidDataObject(IDataObject obj)
        {
            // Assumes the concrete WPF DataObject; any other IDataObject implementation throws
            // InvalidCastException here.
            DataObject dataObj = (DataObject)obj;

            if ( true == dataObj.GetDataPresent("ListFormat")
                || true == dataObj.GetDataPresent("MusicManager")
                || true == dataObj.GetDataPresent("PhotoManager")
                || true == dataObj.GetDataPresent("VideoManager")
                || true == dataObj.GetDataPresent("MusicPlayer")
                || true == dataObj.GetDataPresent("VideoPlayer")
                || true == dataObj.GetDataPresent("VideoViewArea")
                || true == dataObj.GetDataPresent("ImageViewer"))
            {
                // In my-computer mode the format alone is enough and the media type is not
                // examined.
                if(true == _isMyComputerMode)
                {
                    return true;
                }
                // Takes the payload from the first format, in this fixed order, whose data is a
                // DraggedData.
                DraggedData data = dataObj.GetData("ListFormat") as DraggedData;
                if (null == data)
                {
                    data = dataObj.GetData("MusicManager") as DraggedData;
                    if (null == data)
                    {
                        data = dataObj.GetData("PhotoManager") as DraggedData;
                        if (null == data)
                        {
                            data = dataObj.GetData("VideoManager") as DraggedData;
                            if (null == data)
                            {
                                data = dataObj.GetData("MusicPlayer") as DraggedData;
                                if (null == data)
                                {
                                    data = dataObj.GetData("VideoPlayer") as DraggedData;
                                    if (null == data)
                                    {
                                        data = dataObj.GetData("VideoViewArea") as DraggedData;
                                        if (null == data)
                                        {
                                            data = dataObj.GetData("ImageViewer") as DraggedData;
                                        }
                                    }
                                }
                            }
                        }

                    }

                }
                EMediaType eMediaType = (EMediaType)data.EMediaType;
                foreach (EMediaType eType in _IsTransferFormatList)
                {
                    // An audio or video entry accepts any dragged type whose flags contain that
                    // bit, so a combined type that carries the audio bit passes an audio entry.
                    if ((int)eType == (int)EMediaType.MT_AUDIO)
                    {
                        if ((int)EMediaType.MT_AUDIO == ((int)eMediaType & (int)EMediaType.MT_AUDIO))
                        {
                            return true;
                        }
                    }
                    else if ((int)eType == (int)EMediaType.MT_VIDEO)
                    {
                        if ((int)EMediaType.MT_VIDEO == ((int)eMediaType & (int)EMediaType.MT_VIDEO))
                        {
                            return true;
                        }
                    }
                    else if ((int)eType == (int)(eMediaType & eType))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
