/*
 * Declares two delegate types; PodCastDownloadTask attaches DownloadCancelHandler to
 * PostInfo.DownloadCanceled.
 */
using System;
using System.Windows;

namespace CalleVex.Widget.PodCast
{
    public delegate void DownloadCancelHandler(object obj, EventArgs args);
}

namespace CalleVex.Widget.PodCast.Common
{
    public delegate void DownloadPostCompletedHandler(object obj, DownloadPostCompletedArgs args);
}
