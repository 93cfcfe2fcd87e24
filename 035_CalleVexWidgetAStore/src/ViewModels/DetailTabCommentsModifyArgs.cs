/*
 * Holds the ID and new text of a comment being modified.
 */
namespace CalleVex.Widget.AStore.ViewModels
{
	public class DetailTabCommentsModifyArgs
	{
		public string CommentID
		{
			get;
			set;
		}

		public string CommentContent
		{
			get;
			set;
		}
	}
}
