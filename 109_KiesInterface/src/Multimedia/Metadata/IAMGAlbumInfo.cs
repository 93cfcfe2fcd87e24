/*
 * Holds AMG metadata for one album as settable properties, with related data reached through other
 * interfaces in this namespace, mostly as lists.
 */
using System.Windows;
using System.Collections.Generic;
using AMG.Lasso;

namespace Kies.Interface.Multimedia.Metadata
{
	public interface IAMGAlbumInfo : IEntity
	{
		/// <summary>
		/// The performer interface's Albums list holds this same type, so album and artist objects
		/// can refer to each other in a cycle.
		/// </summary>
		IAMGPerformerInfo Artist { get; set; }
		string Title { get; set; }
		int Rating { get; set; }
		bool IsAMGPick { get; set; }
		int Length { get; set; }
		string Copyright { get; set; }
		string Date { get; set; }
		Genre Genre { get; set; }
		string ImageUri { get; set; } 
		string Review { get; set; }
		int DiscCount { get; set; }
		IList<IAlbumReleaseInfo> Releases { get; set; }
		IList<IAlbumCreditInfo> Credits {get;set;}
		IList<IAlbumDiscInfo> Discs {get;set;}
		IList<IStyleInfo> Styles { get; set; }
		IList<IToneInfo> Tones { get; set; }
		IList<IAMGAlbumInfo> Similar { get; set; }
		IList<IThemeInfo> Themes { get; set; }
	}
}
