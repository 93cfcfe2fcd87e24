/*
 * Pairs a keyword string with a file path; both start null.
 */
namespace Kies.Interface.Multimedia
{
	public class TagInfo
	{
		public string Keyword { get; set; }
		public string FilePath { get; set; }
	}
}
