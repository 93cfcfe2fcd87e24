/*
 * Stores renderer AVTransport parameters as a message whose Execute reads the play mode and
 * returns 0.
 */
namespace CalleVex.Widget.DLNA.DMR
{
	public class DmrSetPlayModeMsgExe : IDmrMsgExe
	{
		private dmr_avts_param_t uridata;

		public DmrSetPlayModeMsgExe(dmr_avts_param_t data)
		{
			uridata = data;
		}		
		int IDmrMsgExe.Execute()
		{
			dmr_play_mode_t playmode = uridata.playmode;
			return 0;
		}	
	}
}
