using Kies.Interface.Framework;
using System.Threading;

namespace Kies.Interface.Util
{
	/// <summary>
	/// FUSAgent Silent Update Checker
	/// Guide :   for Checking FUSAgent SilentUpdate, Implement Live Update Service below after Default Implement Livd Update Service
	/// </summary>
	public delegate void FUSAgentUpdateCheck();

	/// <summary>
	/// The finish event lets the caller wait until the plugin host update has completed.
	/// </summary>
	public interface ILiveUpdater
	{
		/// <summary>
		/// PluginHost Live Update 수행
		/// </summary>
		void StartLiveUpdateService_PluginHost(ManualResetEvent pluginHostLiveUpdateServiceFinishEvent);

		/// <summary>
		/// PluginHost Live Update 수행
		/// </summary>
		void StartLiveUpdateService_PluginHost(ManualResetEvent pluginHostLiveUpdateServiceFinishEvent, FUSAgentUpdateCheck FusAgentUpdateFunc);

		/// <summary>
		/// Plugin Live Update 수행 
		/// </summary>
		/// <param name="pluginInfo">PluginInfo</param>
		/// <returns>업데이트 할 사항이 있는지의 여부를 return</returns>
		bool StartLiveUpdateService_Plugin(IPluginInfo pluginInfo);

		/// <returns>서버와 연결 실패시 false, 연결 성공시 true</returns>
		bool StartLiveUpdateService_SilentUpdate();

		/// <summary>
		/// 기존의 PluginHost Version 보다 상위의 Version PluginHost 가 있는지 Server 에서 체크, 다운로드
		/// </summary>
		void StartLiveUpdateService_CheckNewPluginHost();

		/// <summary>
		/// CheckNewPluginVersion
		/// </summary>
		bool CheckNewPluginVersion(IPluginInfo pluginInfo);

		/// <summary>
		/// Only reports whether a silent update exists, unlike StartLiveUpdateService_SilentUpdate.
		/// </summary>
		bool CheckSilentUpdate();

	}
}
