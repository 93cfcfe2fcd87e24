/*
 * Two strategies act on a passed-in IPlaylistProvider: one orders items, and one handles repeat,
 * with RepeatNext and RepeatPrev taking whether an ordinary move was possible.
 */
namespace Kies.Interface.Multimedia.MediaPlay.Sequence
{
	public interface IPlayOrderStrategy
	{
		bool MoveNext(IPlaylistProvider provider);

		bool MovePrev(IPlaylistProvider provider);

		string GetCurrent(IPlaylistProvider provider);
	}

	public interface IRepeatStrategy
	{
		bool RepeatNext(IPlaylistProvider provider, bool canMoveToNext);

		bool RepeatPrev(IPlaylistProvider provider, bool canMoveToPrev);

		bool IsPrevListItem(IPlaylistProvider provider);

		bool IsNextListItem(IPlaylistProvider provider);
	}
}
