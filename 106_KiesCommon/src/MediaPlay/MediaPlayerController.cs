/*
 * Chooses a player adaptor for a path from a fixed list of five adaptor instances, built on first
 * use, which all share the timer dispatcher. When the plugin host reports a selected device that
 * is not a dummy, the AllSharePlayToAdaptor is returned whatever the path is. Otherwise the first
 * adaptor in list order whose CheckIsPlayable accepts the path wins, and null means none accepts
 * it. The adaptors are created once and reused.
 */
using System.Collections.Generic;
using System.Windows.Threading;
using Kies.Common.MediaPlay.Video;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia.MediaPlay;

namespace Kies.Common.MediaPlay
{
    internal class MediaPlayerController : IMediaPlayerController
    {
        private Dispatcher _timerDispatcher;
        private IPluginHost _pluginHost;
        private List<IMediaPlayStrategy> _players;

        public MediaPlayerController(Dispatcher timerDispatcher, IPluginHost pluginHost)
        {
            _timerDispatcher = timerDispatcher;
            _pluginHost = pluginHost;
        }

        public IMediaPlayControl GetMediaPlayer(string path)
        {
            IMediaPlayStrategy player = SelectPlayer(path);
            // The as cast gives null if the chosen strategy does not implement IMediaPlayControl.
            return player as IMediaPlayControl;
        }

        public List<IMediaPlayStrategy> Players
        {
            get
            {
                if (_players == null)
                {
                    // List order sets priority: if more than one adaptor accepts a path, the
                    // earlier one here is chosen.
                    _players = new List<IMediaPlayStrategy>() { new PRPlayerAdaptor(){TimerDispatcher=_timerDispatcher},
                                                                new PcubePlayerAdaptor(){TimerDispatcher=_timerDispatcher},
                                                                new BassPlayerAdaptor(){TimerDispatcher=_timerDispatcher},
                                                                new VideoPlayerAdaptor(){TimerDispatcher=_timerDispatcher},
                                                                new AllSharePlayToAdaptor(_pluginHost){TimerDispatcher=_timerDispatcher}
                                                              };
                }
                return _players;
            }
        }



        private IMediaPlayStrategy SelectPlayer(string sourcePath)
        {
            if (_pluginHost != null && _pluginHost.AllShareCenter != null && _pluginHost.AllShareCenter.CurrentSelectedDevice != null && !_pluginHost.AllShareCenter.CurrentSelectedDevice.IsDummy)
            {
                foreach (IMediaPlayStrategy player in Players)
                {
                    if (player is AllSharePlayToAdaptor)
                    {
                        return player;
                    }
                }
            }
            foreach (IMediaPlayStrategy player in Players)
            {
                bool result = player.CheckIsPlayable(sourcePath);
                if (result)
                {
                    return player;
                }
            }
            return null;
        }
    }
}
