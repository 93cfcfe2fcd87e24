/*
 * Holds one integer rating, set by constructor or property.
 */
namespace CalleVex.Widget.ContentsManager
{
	public class UserRating
	{
		public UserRating()
		{
		}
		public UserRating(int iRating)
		{
			Rating = iRating;
		}
		public int Rating { get; set; }
	}
}
