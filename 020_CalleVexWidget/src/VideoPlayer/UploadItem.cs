/*
 * Pairs a file's full path with a file job for an upload entry.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CalleVex.Common;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Controls;
using Xceed.Wpf.DataGrid;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Interfaces.FileService;
using Microsoft.Win32;


namespace CalleVex.Widget.VideoPlayer
{
    public class UploadItem
    {
        public String FullPath { get; set; }
        public IFileJob_ FileJob;
        public UploadItem()
        {
            // Each new item gets its own FileJob_ instance, so FileJob starts non-null.
            FileJob = new FileJob_();
        }

    }
}
