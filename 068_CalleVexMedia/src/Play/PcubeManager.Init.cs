using System;
using P3MPINTERFACECTRLLib;
using CalleVex.Common.Util;

namespace CalleVex.Media.Play
{
	public partial class PcubeManager
	{
		/// <summary>
		/// Creates the Pcube control on first use and hands its play and open state events to the
		/// handlers above.
		/// </summary>
		private void InitPcube()
		{
			this._pcube = new P3MPInterfaceClass();
			this._pcube.playStateChange += new _DIP3MPInterfaceEvent_playStateChangeEventHandler(OnPlayStateChange);
			this._pcube.openStateChange += new _DIP3MPInterfaceEvent_openStateChangeEventHandler(OnOpenStateChange);
			this._isInit = true;
			OBRARENLogger.Log("[PcubeManager] InitPcube");
		}
	}
}
