/*
 * Turns playlist moves into events. Each Play method asks the current IPlaylistProvider to move,
 * or reads its current item. Only when that succeeds does it raise the matching event with the
 * item, and it returns whether it did. The Is*PlayItem checks and the shuffle read the provider's
 * index range. While no provider is set, every call returns false or does nothing.
 */
using System;
using Kies.Interface;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.MediaPlay;
using Kies.Interface.Multimedia.MediaPlay.Sequence;

namespace Kies.Common.MediaPlay
{
    /// <summary>
    /// Walks the playlist that the player manager hands it, in the playlist's order, and announces
    /// the item to play through the *ItemPlayed events; the player manager plays it.
    /// </summary>
    internal class PlayListController : IPlayListControl, IDisposable
    {
        private IPluginHost _pluginHost;
        private IPlaylistProvider _playListProvider;
        /// <summary>
        /// One Random is kept for the life of the controller, so repeated shuffles draw from a
        /// single sequence.
        /// </summary>
        private readonly Random _random = new Random();

        public PlayListController(IPluginHost pluginHost)
        {
            _pluginHost = pluginHost;
        }

        public event Action<IPlayListControl, IPlayOrderStrategy> OnPlayOrderChanged;
        public event Action<IPlayListControl, IRepeatStrategy> OnRepeatTypeChanged;
        public event Action<IPlayListControl, string> NextItemPlayed;
        public event Action<IPlayListControl, string> PrevItemPlayed;
        public event Action<IPlayListControl, string> CurrentItemPlayed;
        public event Action<IPlayListControl, int, string> SpecificItemPlayed;
        public event Action<IPlayListControl> PlayListProviderChanged;

        /// <summary>
        /// Raised with the new playlist whenever one is set.
        /// </summary>
        public event Action<IPlayListControl, IPlaylistProvider> PlaylistProviderChanged;

        public IPlaylistProvider PlayListProvider
        {
            get { return _playListProvider; }
            set
            {
                // Both change events fire after the store: first the one without an argument, then
                // the one carrying the value. They fire on every set, including null or the same
                // provider.
                _playListProvider = value;
                if (PlayListProviderChanged != null)
                    PlayListProviderChanged(this);
                if (PlaylistProviderChanged != null)
                    PlaylistProviderChanged(this, value);
            }
        }

        public bool PlayNext()
        {
            // Nothing is raised when there is no playlist or the provider refuses the move. On
            // success the event carries Current, read after the move.
            if (_playListProvider == null || !_playListProvider.MoveNext())
                return false;
            if (NextItemPlayed != null)
                NextItemPlayed(this, _playListProvider.Current);
            return true;
        }

        public bool PlayPrev()
        {
            if (_playListProvider == null || !_playListProvider.MovePrev())
                return false;
            if (PrevItemPlayed != null)
                PrevItemPlayed(this, _playListProvider.Current);
            return true;
        }

        public bool PlayCurrent()
        {
            // Does not move. A null or empty current item counts as nothing to play.
            if (_playListProvider == null || string.IsNullOrEmpty(_playListProvider.Current))
                return false;
            if (CurrentItemPlayed != null)
                CurrentItemPlayed(this, _playListProvider.Current);
            return true;
        }

        public bool PlayAt(int index)
        {
            if (_playListProvider == null || !_playListProvider.MoveTo(index))
                return false;
            if (SpecificItemPlayed != null)
                SpecificItemPlayed(this, index, _playListProvider.Current);
            return true;
        }

        public bool PlayAt(int index, IPlugin currentPlugin)
        {
            // The plugin is not used; the call is the same as PlayAt(index).
            return PlayAt(index);
        }

        /// <summary>
        /// The equalizer belongs to the player (MediaPlayManager.SetMusicEqualizer); the playlist
        /// has none.
        /// </summary>
        public void SetMusicEqualizer(int index)
        {
        }

        public bool IsPrevPlayItem()
        {
            // True only if the current index is past the first. For example, FirstIndex 0 with
            // CurrentIndex 0 gives false, and CurrentIndex 1 gives true.
            return _playListProvider != null && _playListProvider.CurrentIndex > _playListProvider.FirstIndex;
        }

        public bool IsNextPlayItem()
        {
            return _playListProvider != null && _playListProvider.CurrentIndex < _playListProvider.LastIndex;
        }

        /// <summary>
        /// Moves to an item of the playlist chosen at random.
        /// </summary>
        public void SetShufflePlayItem()
        {
            // Random.Next excludes its upper bound, hence LastIndex + 1: with FirstIndex 0 and
            // LastIndex 4 it yields 0 to 4. No event is raised here, so PlayCurrent can then
            // announce the item.
            if (_playListProvider != null && _playListProvider.Total > 0)
                _playListProvider.MoveTo(_random.Next(_playListProvider.FirstIndex, _playListProvider.LastIndex + 1));
        }

        public void Dispose()
        {
            // Only drops the references. No change event is raised, and handlers stay subscribed.
            _playListProvider = null;
            _pluginHost = null;
        }
    }
}
