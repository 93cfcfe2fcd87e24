/*
 * Applies a renderer volume request. The constructor stores the parameter; Execute scales its
 * 0–100 value to 0.0–1.0, so 55 gives 0.55 and 150 is capped at 1.0. It always returns 0.
 */
namespace CalleVex.Widget.DLNA.DMR
{
    public class DmrVolumeMsgExe : IDmrMsgExe
    {
        private dmr_rparam_t param;

        public DmrVolumeMsgExe(dmr_rparam_t data)
        {
            this.param = data;
        }

        int IDmrMsgExe.Execute()
        {
            // 0 ~ 100 --> 0.0 ~ 1.0
            double value = param.val.us > 100 ? 1.0 : param.val.us < 0 ? 0.0 : param.val.us / 100.0;
            Global.DebugLog("[VOLUME] Msg Value : " + param.val.us + " -> " + value);

            if (value >= 0 && value <= 1)
            {
                PlayerManager.Instance.SetVolume(value);
            }
            return 0;
        }
    }
}
