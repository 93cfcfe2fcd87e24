/*
 * Holds AMG metadata for one track, with composers and performers as IAMGPerformerInfo lists;
 * IAlbumDiscInfo groups these tracks by disc.
 */
using System.Windows;
using System.Collections.Generic;
using AMG.Lasso;

namespace Kies.Interface.Multimedia.Metadata
{
	public interface IAMGTrackInfo : IEntity
	{
		int Number { get; set; }
		string Title { get; set; }
		Genre Genre { get; set; }
		bool IsAMGPick { get; set; } 
		string Isrc { get; set; }
		int Length { get; set; }
		IList<IAMGPerformerInfo> Composers { get; set; }
		IList<IAMGPerformerInfo> Performers { get; set; }
	}
}
