/*
 * Holds AMG metadata for one performer: text fields, a genre and styles, and lists linking to
 * albums and other performers.
 */
using System.Windows;
using System.Collections.Generic;
using AMG.Lasso;

namespace Kies.Interface.Multimedia.Metadata
{
	public interface IAMGPerformerInfo : IEntity
	{
		IList<IAMGAlbumInfo> Albums { get; set; }
		string Biography { get; set; } 
		/// <summary>
		/// Followers, Influences, Similar and Members all reuse this interface, so performers form
		/// a graph.
		/// </summary>
		IList<IAMGPerformerInfo> Followers { get; set; }
		IList<IAMGPerformerInfo> Influences { get; set; } 
		IList<IAMGPerformerInfo> Similar { get; set; }
		string BirthDate { get; set; } 
		string DeathDate { get; set; } 
		string ImageUri { get; set; }
		Genre Genre { get; set; } 
		IList<IStyleInfo> Styles { get; set; } 
		IList<IAMGPerformerInfo> Members { get; set; }
		IList<string> YearsActive { get; set; } 
	}
}
