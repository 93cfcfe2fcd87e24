/*
 * Runs two checks before files are transferred in the device browser. CheckTransferFiles rejects
 * audio formats that an operator-specific profile cannot accept. IsExistFileInDevice reports
 * whether a file with the source's name already exists in a device folder. For OBEX, MD and
 * FENLEVEL connections that path is built here; for other connections the file service answers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.UI;
using System.IO;
using CalleVex.Media;

namespace CalleVex.MainStage.DeviceBrowser
{
    public partial class DeviceBrowserMainWindow : UserControl
    {
        /// <summary>
        /// Shows a message box and returns false at the first rejected file. Returns true when no
        /// file is rejected or the operator check does not apply.
        /// </summary>
        private bool CheckTransferFiles(string[] files)
        {
            DeviceProfileInfo profile = _connection.GetDeviceProfileInfo() as DeviceProfileInfo;
            // The audio check runs only when phone info has elements and the profile's operator,
            // lowercased, equals "skt".
            if (_connection.Parent.PhoneInfoHelper.PhoneInfoElements.Count > 0
               && profile.Operator != null
               && profile.Operator != ""
               && profile.Operator.ToLower() == "skt"
               )
            {
                foreach (string file in files)
                {
                    EMediaType tmpMediaType = FileFormat.Instance.RetrieveFileMediaType(file);

                    // A type counts as audio when it shares any bit with EM_TYPE_AUDIO. MP3, OGG,
                    // WAV, MIDI and AAC pass, and any other audio type stops the whole batch.
                    if (((int)tmpMediaType & (int)EMediaType.EM_TYPE_AUDIO) > 0
                       && (int)tmpMediaType != (int)EMediaType.EM_TYPE_AUDIO_MP3
                       && (int)tmpMediaType != (int)EMediaType.EM_TYPE_AUDIO_OGG
                       && (int)tmpMediaType != (int)EMediaType.EM_TYPE_AUDIO_WAV
                       && (int)tmpMediaType != (int)EMediaType.EM_TYPE_AUDIO_MIDI
                       && (int)tmpMediaType != (int)EMediaType.EM_TYPE_AUDIO_AAC
                       )
                    {
                        WidgetEventAgent.MessageBoxPopup(this, Res.DTR_NotSupport_MP3, Res.CMN_Ok, MessageBoxOption.OK);
                        return false;
                    }
                }
            }
            return true;            
        }

        public bool IsExistFileInDevice(string FolderName, string SourcePath)
        {
            if (DeviceConnection.ConnectionMode == ConnectionMode.OBEX 
                || DeviceConnection.ConnectionMode == ConnectionMode.MD
                || DeviceConnection.ConnectionMode == ConnectionMode.FENLEVEL)
            {
                // Drops a drive prefix, so "C:\Music" becomes "\Music". A name with two or more
                // colons is left as is.
                string[] arrStr = FolderName.Split(new char[] { ':' });
                if (arrStr.Length == 2)
                {
                    FolderName = arrStr[1];
                }

                string driveName = FileService_.GetDriveName(DeviceConnection, 0);
                // Strips parentheses from both ends of the name of drive 0.
                driveName = driveName.TrimStart(new char[] { '(', ')' });
                driveName = driveName.TrimEnd(new char[] { '(', ')' });

                FolderName = FolderName.TrimEnd(new char[] { '\\' });

                // For example, drive "Phone", folder "\Music\" and source "D:\a.mp3" give
                // "Phone\Music\a.mp3".
                string strPath = driveName + FolderName + "\\" + Path.GetFileName(SourcePath);
                IFileSystemObject_ obj = FileService_.GetFileSystemObject(DeviceConnection, strPath);
                // Any non-null object at the built path counts as an existing file.
                if (obj != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Only the same-name result counts as existing; any other return value gives
                // false.
                if (FileService_.IsExistFileInDevice(DeviceConnection, FolderName, SourcePath)
                    == (int)FileRepository.EXIST_FILE.EXIST_FILE_SAME_NAME)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
    }
}
