/*
 * Contract shared by the ripper back ends. SetEncoding supplies the drive, target folder, format
 * and tracks before Start, and the events report progress, per-track results, errors and
 * completion.
 */
using System.Collections.Generic;

namespace Kies.Plugin.DiscRipping
{
    public interface IRipper
    {
		event ProgressEventHandler OnBurnProgressEvent;
		event FinishEventHandler OnFinishEvent;
		event ResultEventHandler OnResultEvent;
		event ErrorEventHandler OnErrorEvent;

		void Initialize();
		void Start();
        void Stop();
        void Stop( bool IsDiscEject );
		void SetEncoding( string driveLetter, string destinationPath, RippingTypeItem rippingType, List<RippingItem> rippingItems );
		bool IsReady();
    }
}
