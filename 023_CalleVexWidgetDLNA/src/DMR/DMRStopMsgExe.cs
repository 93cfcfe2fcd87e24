using CalleVex.Widget.DLNA.DMR;
namespace CalleVex.Widget.DLNA.DMR
{
	public class DmrStopMsgExe:IDmrMsgExe
	{
		int IDmrMsgExe.Execute()
		{
			// The transport state is set before stopping playback, so anything reading g_ts during
			// the stop already sees stopped.
			DRAPICallBacks.g_ts = dmr_avts_tstate_t.TS_STOPPED;
			// 플레이어 중지 -> 새로 도는 것을 처리하기 때문
			PlayerManager.Instance.StopMedia(false);

			// Reports the stopped state for instance 0 to control points.
			DmrManager.Instance.DMRHelper.DMR_UPDATE_AVTS_TSTATE(0, DRAPICallBacks.g_ts);
			return 0;
		}
	}
}
