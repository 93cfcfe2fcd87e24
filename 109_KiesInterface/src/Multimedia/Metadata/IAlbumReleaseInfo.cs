/*
 * One album release; unlike other links here, Album uses the raw AMG.Lasso type.
 */
using AMG.Lasso;

namespace Kies.Interface.Multimedia.Metadata
{
	public interface IAlbumReleaseInfo
	{
		Album Album { get; set; }
		string Date { get; set; }
		string Label { get; set; }
		string Media { get; set; }
		string Upc { get; set; }
	}
}
