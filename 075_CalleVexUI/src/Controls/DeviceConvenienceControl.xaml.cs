/*
 * Describes one widget that can be added and passes its download progress on to whoever
 * subscribes. The progress payload pairs a download status with total and current byte counts, and
 * points back at the widget it concerns.
 */
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Events;
using System;
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    public class AddableWidgetInfo
    {
        /// <summary>
        /// A single shared instance: every user sees the same object, and its four string fields
        /// stay null unless someone sets them.
        /// </summary>
        public static AddableWidgetInfo EmptyInfo = new AddableWidgetInfo();
        public String WidgetName;
        public String WidgetNamespace;
        public String WidgetIconUrl;
        public String WidgetDescription;

        /// <summary>
        /// 다운로드될 위젯의 파일 사이즈가 넘어옵니다 (Byte)
        /// </summary>
        public event WidgetDownloadProgressEventHandler WidgetDownloadProgress;

        public void CallWidgetDownloadProgressEvent(Object obj, WidgetDownloadProgressEventArgs args)
        {
            // With no subscribers the event field is null, so this check makes raising it a no-op
            // instead of a NullReferenceException.
            if (WidgetDownloadProgress != null)
            {
                WidgetDownloadProgress(obj, args);
            }
        }
    }

    // WidgetDownloadProgress Event
    public class WidgetDownloadProgressEventArgs : EventArgs
    {
        /// <summary>
        /// 위젯 파일 다운로드 상태
        /// </summary>
        public WidgetDownloadStatus Status { get; set; }

        /// <summary>
        /// 다운로드될 위젯의 파일 사이즈
        /// </summary>
        public long TotalProgress { get; set; }

        /// <summary>
        /// 현재까지 다운로된 위젯의 양
        /// </summary>
        public long CurrentProgress { get; set; }

        public AddableWidgetInfo WidgetInfo { get; set; }

        /// <summary>
        /// Only WidgetInfo is set here. Status and both counters keep their default values (0 for
        /// the longs) until the caller assigns them.
        /// </summary>
        public WidgetDownloadProgressEventArgs(AddableWidgetInfo widgetInfo)
        {
            WidgetInfo = widgetInfo;
        }
    }
}
