/*
 * Keeps a zero-based position over an untyped collection and moves it forward, back or to a given
 * index, raising IndexChanged after each successful move. Subclasses supply Current and Image, and
 * every successful move returns whether Current is non-null afterwards. Source must be set before
 * any move or any read of Total, since Total reads Source.Count directly.
 */
using System;
using System.Collections;
using System.Windows.Media.Imaging;

namespace Kies.Interface.Multimedia.MediaPlay
{
    public abstract class PlaylistProviderBase : IPlaylistProvider
    {
        private int _index;
        private ICollection _source;

        public abstract string Current { get; }
        public abstract BitmapImage Image { get; }

        public event Action<IPlaylistProvider> IndexChanged;

        public ICollection Source
        {
            get { return _source; }
            set { _source = value; }
        }

        protected void OnIndexChanged(IPlaylistProvider provider)
        {
            if (IndexChanged != null)
            {
                IndexChanged(provider);
            }
        }

        /// <summary>
        /// Fails without raising the event when already at the last item. With an empty Source,
        /// LastIndex is -1, so even the first step from 0 is refused.
        /// </summary>
        public bool MoveNext()
        {
            int next = CurrentIndex + 1;
            if (next <= LastIndex)
            {
                _index = next;
                OnIndexChanged(this);
                return Current != null;
            }
            return false;
        }

        public bool MovePrev()
        {
            int prev = CurrentIndex - 1;
            if (FirstIndex <= prev)
            {
                _index = prev;
                OnIndexChanged(this);
                return Current != null;
            }
            return false;
        }

        public bool MoveTo(int index)
        {
            if (FirstIndex <= index && index <= LastIndex)
            {
                _index = index;
                OnIndexChanged(this);
                return Current != null;
            }
            return false;
        }

        public int CurrentIndex
        {
            get { return _index; }
            // Goes through MoveTo, so an out-of-range value is silently ignored and the index is
            // left as it was.
            set { MoveTo(value); }
        }

        public int Total
        {
            get { return Source.Count; }
        }

        public int FirstIndex
        {
            get { return 0; }
        }

        public int LastIndex
        {
            get { return Total - 1; }
        }
    }
}
