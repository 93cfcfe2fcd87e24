/*
 * Wraps one executor and forwards Execute to it, returning the executor's integer result
 * unchanged.
 */
namespace CalleVex.Widget.DLNA.DMR
{
	public interface IDmrMsgExe
	{
		int Execute();			
	}

	#region DMR MESSAGE
	public class DmrMessage
	{
		private IDmrMsgExe MsgExecuter;

		public DmrMessage(IDmrMsgExe executer) 
		{
			MsgExecuter = executer;
		}

		public int Execute()
		{			
			return MsgExecuter.Execute();
		}
	}
	#endregion
}
