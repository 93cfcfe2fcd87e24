/*
 * Keeps the podcast widget's per-user defaults as DWORD values under a registry key made by
 * appending the widget's subkey to RegistryManager.Root, and builds the podcast folder path under
 * the user's Personal (Documents) folder. Each getter reads one value with a fallback, and each
 * setter writes it back as a DWORD.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Util;
using Microsoft.Win32;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.PodCast.Common
{
    public class PodCastRegistryHelper
    {
        private static string PodCastRoot
        {
            get
            {
                return RegistryManager.Root + "\\Widgets\\CalleVex.Widget.PodCast.PodCastWidget\\";
            }
        }

        public static int DefaultMaintainPostCount
        {
            get
            {
                int count = 0;
                // Registry.GetValue returns null when the key is missing and the supplied 0 when
                // only the value is missing, so a fresh profile reads 0 either way.
                object val = Registry.GetValue(PodCastRoot, "DefaultMaintainPostCount", 0);
                if (val != null)
                    count = (int)val;
                return count;
            }
            set
            {
                // Stored as a DWORD so the getter's int unboxing reads it back.
                Registry.SetValue(PodCastRoot, "DefaultMaintainPostCount", value, RegistryValueKind.DWord);
            }
        }

        public static string PodCastRootFolder
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies\\Podcast\\";
            }
        }

        public static int DefaultAutoDownloadCount
        {
            get
            {
                int count = 1;
                // Same lookup as the post count but with 1 as the fallback, so a missing key or
                // value reads as 1.
                object val = Registry.GetValue(PodCastRoot, "DefaultAutoDownloadCount", 1);
                if (val != null)
                    count = (int)val;
                return count;
            }
            set
            {
                Registry.SetValue(PodCastRoot, "DefaultAutoDownloadCount", value, RegistryValueKind.DWord);
            }
        }
    }
}
