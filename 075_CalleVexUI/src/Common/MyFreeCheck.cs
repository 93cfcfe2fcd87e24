/*
 * Gates codec-dependent features through VideoConverter's MCL_ calls. It checks that the codec is
 * installed and current, and when it is not, asks the user with a yes/no popup whether to launch
 * the installer. The one-argument CheckMyfreeCodec forwards to the two-argument overload with no
 * parent. CheckMyfreeCodecEx runs the same flow but lets the caller choose whether a fresh install
 * is awaited, and it reverses the meaning of the answer when the codec is missing.
 */
using CalleVex.Common.Resources;
using CalleVex.Common.VideoConverter;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using System.Windows;

namespace CalleVex.UI.Common
{
    public static class MyFreeCheck
    {
        /// <summary>
        /// 마이프리코덱 유무 체크.
        /// </summary>
        public static bool CheckMyfreeCodec( string msg)
        {
            return CheckMyfreeCodec(null, msg);
        }
#region MCL ( Myfree Codec Library )
        public static bool HaveMyfreeCodec()
        {
            return VideoConverter.MCL_HaveMyFreeCodec();
        }

        public static bool IsMyfreeCodecLastVersion()
        {
            return VideoConverter.MCL_IsMyfreeCodecLastVersion(1, 2010, 6251);
        }

        /// <summary>
        /// Returns true when the codec is current, when the user declines the update, or when the
        /// user declines the install. It returns false only after the installer has been launched
        /// without waiting.
        /// </summary>
        public static bool CheckMyfreeCodec( FrameworkElement parent, string msg )
        {
            // msg must not be null; an empty string is replaced with the default resource text.
            if (msg.Length == 0) msg = Res.DTR_MYFREE_DEFAULT;

            if ( VideoConverter.MCL_HaveMyFreeCodec() )
            {
                if (IsMyfreeCodecLastVersion() == false)
                {
                    // The update prompt always shows the fixed update text with no parent; the
                    // caller's msg and parent are used only when the codec is missing.
                    if (WidgetEventAgent.MessageBoxPopup(null, Res.DTR_MYFREE_INSTALL_UPDATEDVER, Res.DTR_MYFREE_TITLE, MessageBoxOption.YESNO) == 
                        MessageBoxResult.Yes)
                    {
                        VideoConverter.MCL_InstallMyfreeCodec( /*isWaitForInstall=*/false);
                        return false;
                    }
                }
                return true;
            }
            else
            {
                // Declining the install still returns true, so callers cannot tell a missing codec
                // from a present one by this result alone.
                if (WidgetEventAgent.MessageBoxPopup(parent, msg, Res.DTR_MYFREE_TITLE, MessageBoxOption.YESNO) ==
                    MessageBoxResult.Yes)
                {
                    VideoConverter.MCL_InstallMyfreeCodec( /*isWaitForInstall=*/false);
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// For a missing codec the result follows the answer: Yes launches the installer (waiting
        /// when isWaitForInstall is true) and returns true, No returns false. For an outdated codec
        /// it behaves like CheckMyfreeCodec: accepting the update returns false, declining returns
        /// true.
        /// </summary>
        public static bool CheckMyfreeCodecEx(FrameworkElement parent, string msg, bool isWaitForInstall)
        {
            if (msg.Length == 0) msg = Res.DTR_MYFREE_DEFAULT;

            if (VideoConverter.MCL_HaveMyFreeCodec())
            {
                if (IsMyfreeCodecLastVersion() == false)
                {
                    if (WidgetEventAgent.MessageBoxPopup(null, Res.DTR_MYFREE_INSTALL_UPDATEDVER, Res.DTR_MYFREE_TITLE, MessageBoxOption.YESNO) ==
                        MessageBoxResult.Yes)
                    {
                        VideoConverter.MCL_InstallMyfreeCodec( /*isWaitForInstall=*/false);
                        return false;
                    }
                }
                return true;
            }
            else
            {
                if (WidgetEventAgent.MessageBoxPopup(parent, msg, Res.DTR_MYFREE_TITLE, MessageBoxOption.YESNO) ==
                    MessageBoxResult.Yes)
                {
                    VideoConverter.MCL_InstallMyfreeCodec(isWaitForInstall);
                    return true;
                }
                return false;
            }
        }
#endregion
    }
}
