/*
 * Secure mode sources: by connectivity, by widget, or privacy lock.
 */
using System.Windows;

namespace CalleVex.UI.Controls
{
    public enum SecureMode { ByConnectivity, ByWidget, PrivacyLock }
}
