// Stand-in for the DirectShow player classes of the VideoPlayerMediaKit assembly (MediaPlayerBase,
// MediaUriPlayer) and for the few DirectShow graph types their subclasses use. No DirectShow is
// here: the filter graph only keeps the filters it is given, a pin is never found, and a plain
// MediaUriPlayer reports that it cannot open its source. Called members only.
using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.MediaPlayers
{
    public enum VideoRendererType
    {
        VideoMixingRenderer9,
        EnhancedVideoRenderer
    }

    /// <summary>Graph event codes that a player is told about (the EC_ values).</summary>
    public enum EventCode
    {
        Complete = 0x01,
        STREAM_ERROR_STOPPED = 0x07,
        BUFFERING = 0x11
    }

    public enum PinDirection
    {
        Input,
        Output
    }

    public interface IPin
    {
    }

    public interface IBaseFilter
    {
    }

    public interface IFilterGraph
    {
        int AddFilter(IBaseFilter filter, string name);
        int RemoveFilter(IBaseFilter filter);
    }

    public interface IGraphBuilder : IFilterGraph
    {
        int Connect(IPin output, IPin input);
        int Abort();
    }

    public interface IFileSourceFilter
    {
        int Load(string fileName, AMMediaType mediaType);
        int GetCurFile(ref string fileName, AMMediaType mediaType);
    }

    public class AMMediaType
    {
    }

    /// <summary>Filter categories by their DirectShow class ids.</summary>
    public static class FilterCategory
    {
        public static readonly Guid AudioRendererCategory = new Guid("e0f158e1-cb04-11d0-bd4e-00a0c911ce86");
    }

    public static class DsFindPin
    {
        /// <summary>The index-th pin of that direction; the stand-in filters have none.</summary>
        public static IPin ByDirection(IBaseFilter filter, PinDirection direction, int index)
        {
            return null;
        }
    }

    /// <summary>A graph that holds its filters by name and connects nothing.</summary>
    public class FilterGraph : IGraphBuilder
    {
        private const int E_POINTER = unchecked((int)0x80004003);
        private const int E_FAIL = unchecked((int)0x80004005);
        private readonly Dictionary<IBaseFilter, string> _filters = new Dictionary<IBaseFilter, string>();

        public int AddFilter(IBaseFilter filter, string name)
        {
            if (filter == null)
                return E_POINTER;
            _filters[filter] = name;
            return 0;
        }

        public int RemoveFilter(IBaseFilter filter)
        {
            return filter != null && _filters.Remove(filter) ? 0 : E_FAIL;
        }

        public int Connect(IPin output, IPin input)
        {
            return output == null || input == null ? E_POINTER : E_FAIL;
        }

        public int Abort()
        {
            return 0;
        }

        internal void RemoveAll()
        {
            _filters.Clear();
        }
    }

    /// <summary>
    /// A player living on its own dispatcher thread; it tells its element through events.
    /// </summary>
    public abstract class MediaPlayerBase : DispatcherObject
    {
        public event EventHandler MediaOpened;
        public event EventHandler<MediaFailedEventArgs> MediaFailed;
        public event EventHandler MediaClosed;

        public bool HasVideo { get; protected set; }

        /// <summary>Name of the audio renderer to use; empty for the default one.</summary>
        public string AudioRenderer { get; set; }

        protected MediaPlayerBase()
        {
            AudioRenderer = string.Empty;
        }

        protected void InvokeMediaOpened()
        {
            if (MediaOpened != null)
                MediaOpened(this, EventArgs.Empty);
        }

        protected void InvokeMediaFailed(MediaFailedEventArgs e)
        {
            if (MediaFailed != null)
                MediaFailed(this, e);
        }

        protected void InvokeMediaClosed(EventArgs e)
        {
            if (MediaClosed != null)
                MediaClosed(this, e);
        }

        /// <summary>A graph event; Complete ends playback, the rest are not acted on here.</summary>
        protected virtual void OnMediaEvent(EventCode code, IntPtr lparam1, IntPtr lparam2)
        {
            if (code == EventCode.Complete)
                StopInternal();
        }

        protected virtual void StopInternal()
        {
        }

        protected virtual void FreeResources()
        {
            FreeCustomAllocator();
        }

        public virtual void Close()
        {
            VerifyAccess();
            StopInternal();
            FreeResources();
        }

        protected void FreeCustomAllocator()
        {
        }

        protected IBaseFilter CreateVideoRenderer(VideoRendererType type, IGraphBuilder graph)
        {
            return null;
        }

        protected IBaseFilter AddFilterByName(IGraphBuilder graph, Guid category, string name)
        {
            return null;
        }

        protected void RemoveAllFilters(IGraphBuilder graph)
        {
            FilterGraph plain = graph as FilterGraph;
            if (plain != null)
                plain.RemoveAll();
        }

        protected void SetupFilterGraph(IFilterGraph graph)
        {
        }

        protected void SetNativePixelSizes(IBaseFilter renderer)
        {
        }

        /// <summary>Checks the graph's filters after a build; the stand-in graph has none to check.</summary>
        protected void checkFilters()
        {
        }

        /// <summary>Whether the renderer reports a video size: only a renderer that exists can.</summary>
        protected bool IsGetVideoSize(IBaseFilter renderer)
        {
            return renderer != null;
        }
    }

    /// <summary>Plays a file or address; setting Source opens it on the player's thread.</summary>
    public class MediaUriPlayer : MediaPlayerBase
    {
        private Uri _source;

        public Uri Source
        {
            get { return _source; }
            set
            {
                _source = value;
                Dispatcher.BeginInvoke((Action)OpenSource);
            }
        }

        /// <summary>There is no DirectShow graph to open the source with.</summary>
        protected virtual void OpenSource()
        {
            InvokeMediaFailed(new MediaFailedEventArgs("No DirectShow graph is available.", null));
        }
    }
}
