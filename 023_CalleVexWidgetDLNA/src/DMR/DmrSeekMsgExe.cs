/*
 * Applies a seek request from the renderer side. The target kept since construction is stored as
 * the current position, turned into a fraction of the media duration, written to the player info
 * on the UI thread, and then passed to the player. When the duration is zero or less, only the
 * position is stored. The method always returns 0.
 */
namespace CalleVex.Widget.DLNA.DMR
{
    using System;
    using CalleVex.Widget.DLNA;
    using Global = CalleVex.Widget.DLNA.Global;
    using System.Windows;
    using System.Xml.Serialization;
    using CalleVex.Media;
    using System.Windows.Threading;

    public class DmrSeekMsgExe : IDmrMsgExe
    {
        private dmr_avts_param_t uridata;
        public DmrSeekMsgExe(dmr_avts_param_t data)
        {
            uridata = data;
        }

        int IDmrMsgExe.Execute()
        {
            DRAPICallBacks.Instance.NPosition = (int)uridata.target;

            int Position = DRAPICallBacks.Instance.NPosition;
            long Duration = PlayerManager.Instance.PlayerInfo.MediaDuration;
            if (Duration > 0)
            {
                // The fraction matches the slider's 0 to 1 range; for example, a target of 30000
                // with a duration of 120000 gives 0.25.
                double position = (double)Position / Duration;
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    // IsChangedInPlay is set around this update so that slider handlers which
                    // check it, such as the full-screen one, do not issue a second seek for the
                    // same change.
                    PlayerManager.Instance.PlayerInfo.IsChangedInPlay = true;
                    PlayerManager.Instance.PlayerInfo.MediaPosition = position;
                    PlayerManager.Instance.PlayerInfo.IsChangedInPlay = false;
                }));
                PlayerManager.Instance.SetPosition(position);
            }
            return 0;
        }
    }
}
