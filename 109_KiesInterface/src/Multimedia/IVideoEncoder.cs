/*
 * Starts video encoding for a list of source files into a destination folder and reports an
 * encoding-state flag. BAT runs are set up per plug-in and signal their end with an
 * ActionResponse.
 */
using Kies.Interface.Device;
using Kies.Interface.Framework;
using System;
using System.Collections.Generic;

namespace Kies.Interface.Multimedia
{
	public interface IVideoEncoder
	{
		bool IsEncodingState { get; }

		void SetDefaultBATSetting(IPlugin plugIn);
		void EncodingStart(List<string> SourcePaths, string DestFolder, string ModelName, uint PlayTime, int DeviceNum, VideoEncodingInfo EncodingInfo, bool isSaveDestFolder);

		event Action<ActionResponse> EndBATTestEvent;
	}
}
