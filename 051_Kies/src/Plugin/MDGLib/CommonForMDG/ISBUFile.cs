/*
 * Declares an indexed backup-file entry pairing a DataItem with its FileField.
 */
using System;

using Kies.Common;
using Kies.Common.MDG;

namespace Kies.Plugin.MDGLib.CommonForMDG
{
	public interface ISBUFile
	{
		int Index { get; set; }
		DataItem DataItem { get; set; }
		FileField Field { get; set; }
	}
}
