/*
 * Plays a media URI through a DirectShow graph that is built filter by filter. The video chain
 * runs from a custom source filter through a transform filter to a VMR9 renderer, and the audio
 * chain runs from the same source through an ACM wrapper to the chosen audio renderer. OpenSource
 * frees any earlier graph and calls BuildGraphFunCodecFilter with mode 1, then with mode 0 if the
 * first attempt fails or finds no video, tearing the partial graph down in between. The graph,
 * renderers and source filter live in fields shared by the open, free and close paths. Buffering
 * and stream-error graph events go to PlayerManager, and a factory creates each player on its own
 * dispatcher thread.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;
using CalleVex.Common.Util;
using System.Threading;

using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.MediaPlayers;

namespace CalleVex.Widget.DLNA.Player
{
    /// <summary>
    /// MediaUriPlayer subclass whose graph, renderers and source filter are kept in fields until
    /// FreeResources or a failed open releases them.
    /// </summary>
    class DLNAMediaUriPlayer : MediaUriPlayer
    {

        /// <summary>
        /// Graph built by BuildGraphFunCodecFilter; OpenSource reads a null value here after its
        /// retry loop as the sign that no attempt produced a usable graph.
        /// </summary>
        IGraphBuilder m_graph = null;
        IBaseFilter m_videoRenderer = null;
        IBaseFilter m_audioRenderer = null;


        /// <summary>
        /// Source filter that loads the URI; its output pins feed both the video transform filter
        /// and the ACM wrapper.
        /// </summary>
        IBaseFilter m_SteamSourceFilter = null;
        /// <summary>
        /// The same source filter cast to its stream-control interface, used to set the download
        /// path, decoder mode and buffer callback and to terminate the stream.
        /// </summary>
        IFunFileStreamFilter m_SteamFilter = null;

        /// <summary>
        /// Set while an open is running, so an overlapping OpenSource call returns at once instead
        /// of rebuilding the graph; it is cleared on both the success path and the failure path.
        /// </summary>
        bool _isOpening = false;

        protected override void OpenSource()
        {
            // The URI is taken from OriginalString exactly as given; an empty one opens nothing
            // and raises no event.
            string filePath = Source.OriginalString;
            if (string.IsNullOrEmpty(filePath))
                return;

            OBRARENLogger.Log("OpenSource" + filePath);
            // The busy flag is tested and set before the lock, so a second caller returns without
            // waiting for the first open to finish.
            if (this._isOpening) return;
            this._isOpening = true;

            lock (this)
            {
                // Releases any graph from an earlier open so the fields are cleared before the new
                // build starts.
                FreeResources();
                try
                {
                    // Mode 1 is tried first and mode 0 second; BuildGraphFunCodecFilter hands the
                    // value to the stream filter as its external-decoder setting when a download
                    // path is configured.
                    int FilterCnt = 1;
                    do
                    {
                        int hr = 0;
                        hr = BuildGraphFunCodecFilter(filePath, FilterCnt);

                        if (hr == 0)
                        {
                            // Graph setup and size probing run only after a zero HRESULT; a
                            // renderer that reports no video size sets HasVideo to false, and the
                            // check below treats that as a failed attempt.
                            checkFilters();
                            SetupFilterGraph(m_graph as IFilterGraph);
                            if (!IsGetVideoSize(m_videoRenderer))
                            {
                                HasVideo = false;
                            }
                            SetNativePixelSizes(m_videoRenderer);
                        }
                        // A failed build or a graph without video is torn down completely: the
                        // renderers are removed, the source filter, graph and renderers are
                        // released and their fields set to null, so the next attempt starts empty.
                        // For example, if mode 1 returns 0 but no video size is found, everything
                        // is released and mode 0 is tried.
                        if (!HasVideo || hr != 0)
                        {
                            m_graph.RemoveFilter(m_videoRenderer);
                            m_graph.RemoveFilter(m_audioRenderer);
                            if (m_SteamFilter != null)
                            {
                                Marshal.FinalReleaseComObject(m_SteamFilter);
                                m_SteamFilter = null;
                            }
                            if (m_SteamSourceFilter != null)
                            {
                                Marshal.FinalReleaseComObject(m_SteamSourceFilter);
                                m_SteamSourceFilter = null;
                            }

                            if (m_graph != null)
                            {
                                RemoveAllFilters(m_graph);
                                Marshal.FinalReleaseComObject(m_graph);
                                m_graph = null;
                                GC.Collect();
                            }

                            FreeCustomAllocator();
                            if (m_videoRenderer != null)
                            {
                                Marshal.FinalReleaseComObject(m_videoRenderer);
                                m_videoRenderer = null;
                            }
                            if (m_audioRenderer != null)
                            {
                                Marshal.FinalReleaseComObject(m_audioRenderer);
                                m_audioRenderer = null;
                            }
                        }
                        else
                        {
                            // A zero HRESULT with video ends the loop and leaves its fields in
                            // place for playback.
                            break;
                        }
                        // After the second attempt (mode 0) the counter drops to -1 and the loop
                        // ends. If neither attempt succeeded, MediaFailed is raised instead of
                        // MediaOpened.
                        FilterCnt--;
                    } while (FilterCnt >= 0);
                    // m_graph is null here only when every attempt was torn down, so this throw
                    // routes that case through the catch block's cleanup.
                    if (m_graph == null)
                        throw new InvalidOperationException("The media graph could not be built for " + filePath);
                }
                catch (System.Exception ex)
                {
                    // Any exception, whether from a COM call, a missing filter type or the throw
                    // above, releases every field the build may have filled, raises MediaFailed
                    // with its message and clears the busy flag before returning.
                    OBRARENLogger.Log(ex.Message + ex.StackTrace);
                    FreeResources();

                    if (m_videoRenderer != null)
                    {
                        Marshal.FinalReleaseComObject(m_videoRenderer);
                        m_videoRenderer = null;
                    }
                    if (m_audioRenderer != null)
                    {
                        Marshal.FinalReleaseComObject(m_audioRenderer);
                        m_audioRenderer = null;
                    }

                    if (m_SteamFilter != null)
                    {
                        Marshal.FinalReleaseComObject(m_SteamFilter);
                        m_SteamFilter = null;
                    }
                    if (m_SteamSourceFilter != null)
                    {
                        Marshal.FinalReleaseComObject(m_SteamSourceFilter);
                        m_SteamSourceFilter = null;
                    }

                    if (m_graph != null)
                    {
                        RemoveAllFilters(m_graph);
                        Marshal.FinalReleaseComObject(m_graph);
                        m_graph = null;
                        GC.Collect();
                    }
                    InvokeMediaFailed(new MediaFailedEventArgs(ex.Message, ex));

                    _isOpening = false;
                    return;
                }

                // Reached only when the loop broke on a working graph with video; the busy flag is
                // cleared after the lock is released.
                InvokeMediaOpened();
            }

            _isOpening = false;
        }

        /// <summary>
        /// Connects source to transform to VMR9 for video and source to ACM wrapper to audio
        /// renderer for audio. It returns the first nonzero HRESULT from Load or from a video or
        /// audio-input connection, and otherwise the result of the final audio-renderer connection.
        /// The graph, renderers and source filter go into fields as they are created, so OpenSource
        /// can release them after an early return; the transform and ACM filters are kept only in
        /// locals.
        /// </summary>
        virtual protected int BuildGraphFunCodecFilter(string fileSource, int nExternalDecoder)
        {
            int hr = 0;

            System.Type comtype = null;
            object comobj = null;
            OBRARENLogger.Log("BuildGraphMyFreeCodec :" + fileSource);
            // Each call overwrites m_graph, so OpenSource must release the previous graph before
            // calling again.
            m_graph = new FilterGraph() as IGraphBuilder;

            // And a video renderer, of course
            m_videoRenderer = CreateVideoRenderer(VideoRendererType.VideoMixingRenderer9, m_graph);


            // A null type throws NotSupportedException, which OpenSource catches and reports
            // through MediaFailed.
            comtype = Type.GetTypeFromCLSID(FunCodecFilterGuid.FunAsyncFilter);
            if (comtype == null)
                throw new NotSupportedException("DirectX (8.1 or higher) not installed?");
            comobj = Activator.CreateInstance(comtype);
            m_SteamSourceFilter = (IBaseFilter)comobj; comobj = null;

            // The filter is added to the graph under the URI as its name before Load is called.
            m_graph.AddFilter(m_SteamSourceFilter, fileSource);

            m_SteamFilter = (IFunFileStreamFilter)m_SteamSourceFilter;
            // The download path, decoder mode and buffer callback are set only when PlayerManager
            // has a non-empty download path; with an empty path nExternalDecoder never reaches the
            // filter.
            if (PlayerManager.Instance.DownloadPath.Length > 0 && m_SteamFilter != null)
            {
                m_SteamFilter.SetDownPath(PlayerManager.Instance.DownloadPath);
                m_SteamFilter.SetUseExternalDecoder(nExternalDecoder);
                m_SteamFilter.SetDurationCallback2(PlayerManager.Instance.BufferStateCallback, IntPtr.Zero);
            }

            IFileSourceFilter reader = (IFileSourceFilter)m_SteamSourceFilter;
            // A nonzero HRESULT from Load returns before any pin is connected, and the caller then
            // tears the graph down.
            hr = reader.Load(fileSource, null);
            if (hr != 0)
            {
                return hr;
            }
            string strFilePath = "";
            AMMediaType media = new AMMediaType();
            // A non-empty path reported back by the filter is published to
            // PlayerManager.PlayFilePath; an empty result leaves the previous value unchanged.
            reader.GetCurFile(ref strFilePath, media);
            if (strFilePath.Length > 0)
            {
                PlayerManager.Instance.PlayFilePath = strFilePath;
            }

            if (reader != null)
            {
                reader = null;
            }

            IPin FromPin = null;
            IPin ToPin = null;
            IBaseFilter funVideoFilter;
            // On the video side the source's output pin 0 is tried first and pin 1 is the
            // fallback; the method returns only if both fail.
            if (nExternalDecoder == 0)
            {
                // -------- TransVideoFilter
                comtype = Type.GetTypeFromCLSID(FunCodecFilterGuid.FunVideoTransFilter);
                if (comtype == null)
                    throw new NotSupportedException("DirectX (8.1 or higher) not installed?");
                comobj = Activator.CreateInstance(comtype);
                funVideoFilter = (IBaseFilter)comobj; comobj = null;

                m_graph.AddFilter(funVideoFilter, "Funbox Video Trans Filter");

                FromPin = DsFindPin.ByDirection(funVideoFilter, PinDirection.Input, 0);
                ToPin = DsFindPin.ByDirection(m_SteamSourceFilter, PinDirection.Output, 0);
                // Each pin is released right after its Connect attempt, whether or not it
                // succeeded, because DsFindPin returns a fresh COM reference on every lookup.
                hr = m_graph.Connect(ToPin, FromPin);
                if (FromPin != null)
                {
                    Marshal.ReleaseComObject(FromPin);
                    FromPin = null;
                }
                if (ToPin != null)
                {
                    Marshal.ReleaseComObject(ToPin);
                    ToPin = null;
                }
                if (hr != 0)
                {
                    FromPin = DsFindPin.ByDirection(funVideoFilter, PinDirection.Input, 0);
                    ToPin = DsFindPin.ByDirection(m_SteamSourceFilter, PinDirection.Output, 1);
                    hr = m_graph.Connect(ToPin, FromPin);
                    if (FromPin != null)
                    {
                        Marshal.ReleaseComObject(FromPin);
                        FromPin = null;
                    }
                    if (ToPin != null)
                    {
                        Marshal.ReleaseComObject(ToPin);
                        ToPin = null;
                    }
                    if (hr != 0)
                    {
                        return hr;
                    }
                }

                // Transform output 0 drives VMR9 input 0, and a failure here also returns the
                // HRESULT.
                FromPin = DsFindPin.ByDirection(m_videoRenderer, PinDirection.Input, 0);
                ToPin = DsFindPin.ByDirection(funVideoFilter, PinDirection.Output, 0);
                hr = m_graph.Connect(ToPin, FromPin);
                if (FromPin != null)
                {
                    Marshal.ReleaseComObject(FromPin);
                    FromPin = null;
                }
                if (ToPin != null)
                {
                    Marshal.ReleaseComObject(ToPin);
                    ToPin = null;
                }
                if (hr != 0)
                {
                    return hr;
                }
            }
            else
            {
                // -------- VideoFilter
                comtype = Type.GetTypeFromCLSID(FunCodecFilterGuid.FunVideoTransFilter);
                if (comtype == null)
                    throw new NotSupportedException("DirectX (8.1 or higher) not installed?");
                comobj = Activator.CreateInstance(comtype);
                funVideoFilter = (IBaseFilter)comobj; comobj = null;

                m_graph.AddFilter(funVideoFilter, "Funbox Video Trans Filter");

                // The wiring in this branch matches the mode-0 branch: source pin 0, then pin 1,
                // into the transform filter, then transform output 0 into the video renderer.
                FromPin = DsFindPin.ByDirection(funVideoFilter, PinDirection.Input, 0);
                ToPin = DsFindPin.ByDirection(m_SteamSourceFilter, PinDirection.Output, 0);
                hr = m_graph.Connect(ToPin, FromPin);
                if (FromPin != null)
                {
                    Marshal.ReleaseComObject(FromPin);
                    FromPin = null;
                }
                if (ToPin != null)
                {
                    Marshal.ReleaseComObject(ToPin);
                    ToPin = null;
                }
                if (hr != 0)
                {
                    FromPin = DsFindPin.ByDirection(funVideoFilter, PinDirection.Input, 0);
                    ToPin = DsFindPin.ByDirection(m_SteamSourceFilter, PinDirection.Output, 1);
                    hr = m_graph.Connect(ToPin, FromPin);
                    if (FromPin != null)
                    {
                        Marshal.ReleaseComObject(FromPin);
                        FromPin = null;
                    }
                    if (ToPin != null)
                    {
                        Marshal.ReleaseComObject(ToPin);
                        ToPin = null;
                    }
                    if (hr != 0)
                    {
                        return hr;
                    }
                }

                FromPin = DsFindPin.ByDirection(m_videoRenderer, PinDirection.Input, 0);
                ToPin = DsFindPin.ByDirection(funVideoFilter, PinDirection.Output, 0);
                hr = m_graph.Connect(ToPin, FromPin);
                if (FromPin != null)
                {
                    Marshal.ReleaseComObject(FromPin);
                    FromPin = null;
                }
                if (ToPin != null)
                {
                    Marshal.ReleaseComObject(ToPin);
                    ToPin = null;
                }
                if (hr != 0)
                {
                    return hr;
                }
            }

            // We can now set the user's audio device the graph should use.
            m_audioRenderer = AddAudioRenderer(AudioRenderer);
            // -------- ACMWrapper
            comtype = Type.GetTypeFromCLSID(FunCodecFilterGuid.ACMWrapper);
            if (comtype == null)
                throw new NotSupportedException("DirectX (8.1 or higher) not installed?");
            comobj = Activator.CreateInstance(comtype);

            IBaseFilter funACMFilter = (IBaseFilter)comobj; comobj = null;

            m_graph.AddFilter(funACMFilter, "ACM Wrapper");

            // The audio side tries the source's output pin 1 first and falls back to pin 0, the
            // reverse of the video side, so whichever pin the video chain left free can still
            // reach the ACM wrapper.
            FromPin = DsFindPin.ByDirection(funACMFilter, PinDirection.Input, 0);
            ToPin = DsFindPin.ByDirection(m_SteamSourceFilter, PinDirection.Output, 1);
            hr = m_graph.Connect(ToPin, FromPin);
            if (FromPin != null)
            {
                Marshal.ReleaseComObject(FromPin);
                FromPin = null;
            }
            if (ToPin != null)
            {
                Marshal.ReleaseComObject(ToPin);
                ToPin = null;
            }


            if (hr != 0)
            {
                FromPin = DsFindPin.ByDirection(funACMFilter, PinDirection.Input, 0);
                ToPin = DsFindPin.ByDirection(m_SteamSourceFilter, PinDirection.Output, 0);
                hr = m_graph.Connect(ToPin, FromPin);
                if (FromPin != null)
                {
                    Marshal.ReleaseComObject(FromPin);
                    FromPin = null;
                }
                if (ToPin != null)
                {
                    Marshal.ReleaseComObject(ToPin);
                    ToPin = null;
                }
                if (hr != 0)
                {
                    return hr;
                }
            }

            FromPin = DsFindPin.ByDirection(m_audioRenderer, PinDirection.Input, 0);
            ToPin = DsFindPin.ByDirection(funACMFilter, PinDirection.Output, 0);
            // The result of this last connection becomes the return value, so a failed
            // audio-renderer hookup makes OpenSource discard the whole attempt.
            hr = m_graph.Connect(ToPin, FromPin);
            if (FromPin != null)
            {
                Marshal.ReleaseComObject(FromPin);
                FromPin = null;
            }
            if (ToPin != null)
            {
                Marshal.ReleaseComObject(ToPin);
                ToPin = null;
            }

            if (comobj != null)
            {
                Marshal.ReleaseComObject(comobj); comobj = null;
            }
            return hr;
        }
        /// <summary>Constructs and adds the user's audio renderer to the graph.</summary>
        /// <param name="audioDeviceName">audio device to be added to the graph</param>
        /// <returns>The IBaseFilter interface of the audio device.</returns>
        virtual protected IBaseFilter AddAudioRenderer(string audioDeviceName)
        {
            // BuildGraphFunCodecFilter calls this only after creating the graph, so on that path
            // the null branch is not taken.
            if (m_graph == null)
                return null;

            return AddFilterByName(m_graph, FilterCategory.AudioRendererCategory,
                audioDeviceName);
        }

        /// <summary>
        /// Stops playback, lets the base class free its resources, then releases the renderers,
        /// both source-filter references and finally the graph. MediaClosed is raised only when a
        /// graph existed and its abort, filter removal and release all succeeded; an exception
        /// there is logged and swallowed, and m_graph stays set.
        /// </summary>
        protected override void FreeResources()
        {
            StopInternal();
            base.FreeResources();

            if (m_videoRenderer != null)
            {
                Marshal.FinalReleaseComObject(m_videoRenderer);
                m_videoRenderer = null;
            }
            if (m_audioRenderer != null)
            {
                Marshal.FinalReleaseComObject(m_audioRenderer);
                m_audioRenderer = null;
            }

            // m_SteamFilter and m_SteamSourceFilter point to the same filter object through two
            // interfaces, and both fields are cleared here.
            if (m_SteamFilter != null)
            {
                Marshal.FinalReleaseComObject(m_SteamFilter);
                m_SteamFilter = null;
            }
            if (m_SteamSourceFilter != null)
            {
                Marshal.ReleaseComObject(m_SteamSourceFilter);
                m_SteamSourceFilter = null;
            }
            if (m_graph != null)
            {
                try
                {
                    m_graph.Abort();
                    RemoveAllFilters(m_graph);
                    Marshal.ReleaseComObject(m_graph);
                    m_graph = null;
                    InvokeMediaClosed(new EventArgs());
                }
                catch (Exception ex)
                {
                    Global.DebugLog(ex.ToString());
                }
            }
        }
        /// <summary>
        /// Asks the stream filter to terminate when one is open; the HRESULT stays in a local and
        /// is not returned, and without a filter the call does nothing.
        /// </summary>
        public void TerminateStream()
        {
            int hr = 0;
            if (m_SteamFilter != null)
            {
                hr = m_SteamFilter.Terminate();
            }

        }

        /// <summary>
        /// TerminateStream must run before FreeResources, which releases m_SteamFilter and sets it
        /// to null; in the reverse order the terminate call would be skipped.
        /// </summary>
        public override void Close()
        {
            VerifyAccess();
            StopInternal();
            TerminateStream();
            FreeResources();
        }

        /// <summary>
        /// Builds the player on a dedicated background MTA thread and blocks the caller until
        /// construction has finished, so the returned reference is non-null.
        /// </summary>
        public static DLNAMediaUriPlayer CreateDLNAMediaUriPlayer()
        {
            DLNAMediaUriPlayer player = null;
            ManualResetEvent reset = new ManualResetEvent(false);

            var thread = new Thread(() =>
            {
                player = new DLNAMediaUriPlayer();
                // The event is set through the player's dispatcher on this same thread before
                // Dispatcher.Run starts the loop that keeps the thread processing later dispatcher
                // work.
                player.Dispatcher.Invoke(() => reset.Set());

                // Start a dispatch loop in the background
                System.Windows.Threading.Dispatcher.Run();
            })
            {
                // The GUID suffix gives each graph thread a unique name; as a background thread it
                // does not keep the process alive.
                Name = "DLNAMediaUriPlayer Graph " + Guid.NewGuid(),
                IsBackground = true
            };

            thread.SetApartmentState(ApartmentState.MTA);
            thread.Start();

            // The event is set only after the constructor returns, so the player read after
            // WaitOne is already assigned.
            reset.WaitOne();

            return player;
        }
        /// <summary>
        /// BUFFERING and STREAM_ERROR_STOPPED are handled here and not passed on; every other event
        /// code goes to base.OnMediaEvent.
        /// </summary>
        protected override void OnMediaEvent(EventCode code, IntPtr lparam1, IntPtr lparam2)
        {
            switch (code)
            {
                case EventCode.BUFFERING:
                    // The second parameter carries the buffering state: 1 means buffering started,
                    // giving SetBufferData(true), while any other value, such as 0, reports false.
                    int nStart = (int)lparam2;
                    bool bBuffer = nStart == 1 ? true : false;
                    PlayerManager.Instance.SetBufferData(bBuffer);
                    break;
                case EventCode.STREAM_ERROR_STOPPED:
                    // A stream error from the graph is reported to PlayerManager as a failed
                    // download.
                    PlayerManager.Instance.FailedDownload();
                    break;
                default:
                    base.OnMediaEvent(code, lparam1, lparam2);
                    break;
            }
        }
    }
}
