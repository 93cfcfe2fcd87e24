/*
 * Declares a contract for installing the Myfree codec, checking whether it is installed and
 * current, tracking whether installation was asked about, and receiving a plugin host.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Kies.Interface.Framework;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;
using System.Xml.Serialization;


namespace Kies.Interface.Util
{
    public interface IMyfreeCodecCheck
    {
        /// <summary>
        /// Overload that takes a message string and returns a bool, unlike the parameterless void
        /// overload below.
        /// </summary>
        bool MyfreeCodecInstall(string msg);
        void MyfreeCodecInstall();
        bool MyfreeCodecInstalled();
        bool MyfreeCodecLatestVersion();
        bool IsAskedMyfreeCodecInstalled { get; set; }
        /// <summary>
        /// Write-only: callers can assign the host but cannot read it back through this interface.
        /// </summary>
        IPluginHost PluginHost { set; }
    }
}
