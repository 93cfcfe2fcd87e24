/*
 * Downloads podcast feeds on a background thread and parses RSS or RDF XML into a
 * PodCastChannelInfo that holds only the items carrying an enclosure. AsyncFeedRss starts a worker
 * thread when none is running and otherwise queues the task. The worker runs FeedRssThreadCore for
 * each task in turn, and it shares the queue and the InUpdateProcess flag with callers under one
 * lock. Results go back by setting IsSuccess, and on success ChannelInfo, on the task. The task is
 * then posted to the application dispatcher so that CallCompleted runs on the UI thread.
 * GetPostItem turns one item element into a post item, and a feed counts as a podcast only when at
 * least one item yields one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using System.Xml;

namespace CalleVex.Widget.PodCast.Common
{
    /// <summary>
    /// ChannelInfo Engine
    /// </summary>
    public class PodCastFeedEngine : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// WinINet call that reports whether the machine has an Internet connection. It also writes
        /// connection flags into lpdwFlags.
        /// </summary>
        [DllImport("WININET", CharSet = CharSet.Auto)]
        private static extern bool InternetGetConnectedState(
                                    ref InternetConnectionState lpdwFlags, int dwReserved);

        /// <summary>
        /// Flag values the WinINet call may write. IsNetworkAvailable discards them and uses only
        /// the call's return value.
        /// </summary>
        [System.Flags]
        private enum InternetConnectionState : int
        {
            INTERNET_CONNECTION_MODEM = 0x1,
            INTERNET_CONNECTION_LAN = 0x2,
            INTERNET_CONNECTION_PROXY = 0x4,
            INTERNET_RAS_INSTALLED = 0x10,
            INTERNET_CONNECTION_OFFLINE = 0x20,
            INTERNET_CONNECTION_CONFIGURED = 0x40
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged on the calling thread. InUpdateProcess is also cleared on the
        /// worker thread, so handlers can run off the UI thread.
        /// </summary>
        protected void NotifyPropertyChanged(String strProperty)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(strProperty));
            }
        }

        /// <summary>
        /// Element names are compared with XmlNode.Name, which includes any prefix. So these match
        /// only the exact prefixed forms written here, such as rdf:RDF.
        /// </summary>
        private string _channelNodeName = "channel";
        private string _rdfRootNodeName = "rdf:RDF";
        private string _rssRootNodeName = "rss";
        /// <summary>
        /// Tasks queued while a feed is running. The queue is locked, since the UI thread adds to
        /// it while the worker thread removes from it.
        /// </summary>
        List<PodCastFeedTask> _standbyFeedTask = new List<PodCastFeedTask>();

        /// <summary>
        /// Shared between the caller of AsyncFeedRss and the worker thread. Both read and write it
        /// only inside the _standbyFeedTask lock, except for the early exit in FeedRssThread.
        /// </summary>
        private bool _inUpdateProcess;
        /// <summary>
        /// Set or Get process status of feeding
        /// </summary>
        public bool InUpdateProcess
        {
            get { return _inUpdateProcess; }
            // Notifies on every assignment, even when the value does not change.
            set
            {
                _inUpdateProcess = value;
                NotifyPropertyChanged("InUpdateProcess");
            }
        }

        /// <summary>
        /// Async feed
        /// </summary>
        /// <param name="feedTask">feed task</param>
        public void AsyncFeedRss(PodCastFeedTask feedTask)
        {
            // The check, the set and the enqueue all happen under the same lock the worker holds
            // while it drains the queue. Either a running worker will pick up the task, or a new
            // thread is started because the worker has already found the queue empty and cleared
            // the flag.
            lock (_standbyFeedTask)
            {
                if (InUpdateProcess == false)
                {
                    InUpdateProcess = true;
                    System.Threading.Thread thread =
                        new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(FeedRssThread));
                    // A background thread does not keep the process alive, so a feed still
                    // downloading at shutdown is abandoned.
                    thread.IsBackground = true;
                    thread.Start(feedTask);
                }
                else
                {
                    _standbyFeedTask.Add(feedTask);
                }
            }
        }

        private void FeedRssThread(object obj)
        {
            PodCastFeedTask feedTask = obj as PodCastFeedTask;
            // An argument that is not a PodCastFeedTask clears the flag and ends the thread
            // without taking anything from the queue.
            if (feedTask == null)
            {
                this.InUpdateProcess = false;
                return;
            }
            while (true)
            {
                FeedRssThreadCore(feedTask);
                lock (_standbyFeedTask)
                {
                    // Queued tasks run one after another on this thread; the flag is cleared
                    // only once the queue is empty.
                    if (_standbyFeedTask.Count == 0)
                    {
                        InUpdateProcess = false;
                        return;
                    }
                    feedTask = _standbyFeedTask[0];
                    _standbyFeedTask.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Returns only the API's answer. The flags the API writes are thrown away.
        /// </summary>
        public bool IsNetworkAvailable()
        {
            InternetConnectionState flag = 0;
            return InternetGetConnectedState(ref flag, 0);
        }

        /// <summary>
        /// CallCompleted is posted to the UI dispatcher, so it runs after the worker has moved on
        /// to the next queued task, which FeedRssThread takes from the queue.
        /// </summary>
        private void ReturnBackTask(PodCastFeedTask task)
        {
            Action a = delegate { task.CallCompleted(); };
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, a);
        }


        /// <summary>
        /// Runs one feed task to completion on the worker thread in four stages: connectivity
        /// check, HTTP GET, XML parse, and the result. Each of the early exits sets IsSuccess and
        /// posts the task back before returning.
        /// </summary>
        private void FeedRssThreadCore(PodCastFeedTask feedTask)
        {
            //internet check
            if (IsNetworkAvailable() == false)
            {
                feedTask.IsSuccess = UpdateResult.NetworkError;
                ReturnBackTask(feedTask);
                return;
            }

            if (feedTask.OldChannelInfo != null)
            {
                // Marks the existing channel as updating. The catch at the end of this method is
                // the only place here that sets it back to false; the return paths above and below
                // do not.
                feedTask.OldChannelInfo.InUpdateProcess = true;
            }

            try
            {
                PodCastChannelInfo newchannelinfo = new PodCastChannelInfo();
                newchannelinfo.ChannelItemCollection = new ObservableCollection<PodCastPostItem>();


                RSSMode rssMode = RSSMode.RSS;

                //request data    
                StreamReader tmpReader;
                Stream tmpStream;
                string tmpMSG;
                HttpWebResponse tmpHttpResponse = null;

                try
                {
                    HttpWebRequest tmpHttpRequest =
                        (HttpWebRequest)HttpWebRequest.Create(feedTask.Url);
                    // Both limits are in milliseconds, so 10 seconds to get a response and 10
                    // seconds for each read of the body.
                    tmpHttpRequest.Timeout = 10000;
                    tmpHttpRequest.Method = "GET";

                    tmpHttpResponse =
                        (HttpWebResponse)tmpHttpRequest.GetResponse();

                    tmpStream = tmpHttpResponse.GetResponseStream();
                    tmpStream.ReadTimeout = 10000;

                    // The body is always decoded as UTF-8, whatever charset the response declares.
                    tmpReader = new StreamReader(tmpStream, Encoding.UTF8);

                    tmpMSG = tmpReader.ReadToEnd();
                }
                catch (WebException webException)
                {
                    // A timeout is reported as NetworkError, which is the same result as having no
                    // connection at all.
                    if (webException.Status == WebExceptionStatus.Timeout)
                    {
                        feedTask.IsSuccess = UpdateResult.NetworkError;
                        ReturnBackTask(feedTask);
                        //catch exception
                        return;
                    }

                    // The error response is kept so the finally block below also closes it.
                    HttpWebResponse tmpObj = webException.Response as HttpWebResponse;
                    if (tmpObj != null)
                    {
                        tmpHttpResponse = tmpObj;
                    }

                    // Status codes 502, 504 and 408 count as NetworkError. Of the other HTTP
                    // failures, 401 maps to NotAuthority, and everything else, including errors
                    // with no response, maps to Fail.
                    if (tmpObj != null
                        && (tmpObj.StatusCode == HttpStatusCode.BadGateway
                        || tmpObj.StatusCode == HttpStatusCode.GatewayTimeout
                        || tmpObj.StatusCode == HttpStatusCode.RequestTimeout))
                    {
                        feedTask.IsSuccess = UpdateResult.NetworkError;
                        ReturnBackTask(feedTask);
                        //catch exception
                        return;
                    }

                    feedTask.IsSuccess = (tmpObj != null && tmpObj.StatusCode == HttpStatusCode.Unauthorized) ? UpdateResult.NotAuthority : UpdateResult.Fail;
                    ReturnBackTask(feedTask);
                    //catch exception
                    return;
                }
                catch (Exception)
                {
                    // Non-web failures are reported as Fail. An example is a malformed Url
                    // rejected by HttpWebRequest.Create.
                    feedTask.IsSuccess = UpdateResult.Fail;
                    ReturnBackTask(feedTask);
                    return;
                }
                finally
                {
                    // The finally block runs on every return path in the catch blocks above too.
                    // So the response is closed whether the request succeeded or failed.
                    if (tmpHttpResponse != null)
                    {
                        tmpHttpResponse.Close();
                    }
                }

                XmlDocument tmpXmlDocument;
                bool isPodCast = false;
                //read xml body
                if (tmpMSG.Length > 0)
                {
                    try
                    {
                        tmpXmlDocument = new XmlDocument();
                        // With no resolver, external DTDs and entities referenced by the feed are
                        // not fetched.
                        tmpXmlDocument.XmlResolver = null;
                        tmpXmlDocument.LoadXml(tmpMSG);

                        XmlNode rootNode = null;
                        //find rss or rdf
                        for (int i = 0; i < tmpXmlDocument.ChildNodes.Count; i++)
                        {
                            if (tmpXmlDocument.ChildNodes[i].Name == _rssRootNodeName
                                && tmpXmlDocument.ChildNodes[i].ChildNodes.Count > 0)
                            {
                                rootNode = tmpXmlDocument.ChildNodes[i];
                                rssMode = RSSMode.RSS;
                                break;
                            }
                            else if (tmpXmlDocument.ChildNodes[i].Name == _rdfRootNodeName
                                    && tmpXmlDocument.ChildNodes[i].ChildNodes.Count > 0)
                            {
                                rootNode = tmpXmlDocument.ChildNodes[i];
                                rssMode = RSSMode.RDF;
                            }
                        }

                        if (rootNode != null)
                        {
                            XmlNode channelNode = null;
                            //find channel
                            for (int i = 0; i < rootNode.ChildNodes.Count; i++)
                            {
                                if (rootNode.ChildNodes[i].Name == _channelNodeName
                                    && rootNode.ChildNodes[i].ChildNodes.Count > 0)
                                {
                                    channelNode = rootNode.ChildNodes[i];
                                    break;
                                }
                            }

                            if (channelNode != null)
                            {
                                //set channel URL
                                newchannelinfo.ChannelURL = feedTask.Url;

                                for (int i = 0; i < channelNode.ChildNodes.Count; i++)
                                {
                                    // Later elements with the same name overwrite earlier ones, so
                                    // the last title or link in the channel wins.
                                    switch (channelNode.ChildNodes[i].Name)
                                    {
                                        case "title":
                                            newchannelinfo.Title = channelNode.ChildNodes[i].InnerText;
                                            break;

                                        case "link":
                                            newchannelinfo.Link = channelNode.ChildNodes[i].InnerText;
                                            break;

                                        case "description":
                                            newchannelinfo.Description = channelNode.ChildNodes[i].InnerText;
                                            break;

                                        case "language":
                                            newchannelinfo.Language = channelNode.ChildNodes[i].InnerText;
                                            break;

                                        case "category":
                                            newchannelinfo.Category = channelNode.ChildNodes[i].InnerText;
                                            break;

                                        case "itunes:image":
                                            // A missing href attribute throws here, and the catch
                                            // below turns the whole feed into Fail.
                                            newchannelinfo.ImageUrl = channelNode.ChildNodes[i].Attributes["href"].Value;
                                            break;

                                        case "itunes:link":
                                            newchannelinfo.ImageUrl = channelNode.ChildNodes[i].Attributes["href"].Value;
                                            break;
                                        // ChannelTitle takes whatever Title holds when the item is
                                        // reached. Items that come before the channel's title
                                        // element get the earlier value.
                                        case "item":
                                            PodCastPostItem newItem = GetPostItem(channelNode.ChildNodes[i]);
                                            if (newItem != null)
                                            {
                                                isPodCast = true;
                                                newItem.ChannelURL = newchannelinfo.ChannelURL;
                                                newItem.ChannelTitle = newchannelinfo.Title;
                                                // Inserting at index 0 reverses document order.
                                                // Items A, B, C in the feed end up as C, B, A in the
                                                // collection.
                                                newchannelinfo.ChannelItemCollection.Insert(0,newItem);
                                                newchannelinfo.UpdateLastBuildDate();
                                            }
                                            break;
                                    }
                                }

                                //pose item different from rss
                                if (rssMode == RSSMode.RDF)
                                {
                                    for (int i = 0; i < rootNode.ChildNodes.Count; i++)
                                    {
                                        string tmpstrName = rootNode.ChildNodes[i].Name;
                                        switch (tmpstrName)
                                        {
                                            case "item":
                                                PodCastPostItem tmpPodCastItem = GetPostItem(rootNode.ChildNodes[i]);
                                                if (tmpPodCastItem != null)
                                                {
                                                    isPodCast = true;
                                                    tmpPodCastItem.ChannelURL = newchannelinfo.ChannelURL;
                                                    tmpPodCastItem.ChannelTitle = newchannelinfo.Title;

                                                    newchannelinfo.ChannelItemCollection.Insert(0, tmpPodCastItem);
                                                    newchannelinfo.UpdateLastBuildDate();
                                                }
                                                break;
                                        }

                                    }
                                }
                            }
                        }
                    }
                    catch (XmlException)
                    {
                        feedTask.IsSuccess = UpdateResult.Fail;
                        ReturnBackTask(feedTask);
                        return;
                    }
                    catch (Exception)
                    {
                        feedTask.IsSuccess = UpdateResult.Fail;
                        ReturnBackTask(feedTask);
                        return;
                    }

                }

                // A well-formed feed whose items have no enclosure still ends as NotPodCast, and
                // ChannelInfo is cleared.
                if (isPodCast)
                {
                    feedTask.IsSuccess = UpdateResult.Success;
                    feedTask.ChannelInfo = newchannelinfo;
                }
                else
                {
                    feedTask.IsSuccess = UpdateResult.NotPodCast;
                    feedTask.ChannelInfo = null;
                }

                ReturnBackTask(feedTask);
            }
            catch (Exception)
            {
                if (feedTask.OldChannelInfo != null)
                {
                    feedTask.OldChannelInfo.InUpdateProcess = false;
                }
            }
        }

        /// <summary>
        /// Returns null unless the item has an enclosure child. The other fields are filled when
        /// present and otherwise keep their defaults.
        /// </summary>
        private PodCastPostItem GetPostItem(XmlNode postItemNode)
        {
            PodCastPostItem tmpPodCastPostItem = new PodCastPostItem();
            bool isPodCast = false;

            for (int i = 0; i < postItemNode.ChildNodes.Count; i++)
            {
                switch (postItemNode.ChildNodes[i].Name)
                {
                    case "title":
                        tmpPodCastPostItem.Title = postItemNode.ChildNodes[i].InnerText;
                        break;

                    case "description":
                        tmpPodCastPostItem.Description = postItemNode.ChildNodes[i].InnerText;
                        break;

                    case "link":
                        tmpPodCastPostItem.Link = postItemNode.ChildNodes[i].InnerText;
                        break;

                    case "author":
                        tmpPodCastPostItem.Author = postItemNode.ChildNodes[i].InnerText;
                        break;

                    case "pubDate":
                        // The pubDate text is handed to PodCastUtil for conversion into
                        // PublishDate.
                        tmpPodCastPostItem.PublishDate =
                            PodCastUtil.GMTDateTimeFromRFCString(postItemNode.ChildNodes[i].InnerText);
                        break;

                    case "guid":
                        tmpPodCastPostItem.Guid = postItemNode.ChildNodes[i].InnerText;
                        break;

                    case "enclosure":
                        tmpPodCastPostItem.Media.Url = postItemNode.ChildNodes[i].Attributes["url"].Value;
                        // A missing url or type attribute throws and makes the caller report the
                        // whole feed as Fail; a missing or unusable length is skipped.
                        XmlAttribute tmpLengthAttribute = postItemNode.ChildNodes[i].Attributes["length"];
                        int tmpLength;
                        if (tmpLengthAttribute != null && int.TryParse(tmpLengthAttribute.Value, out tmpLength))
                        {
                            tmpPodCastPostItem.Media.Length = tmpLength;
                        }
                        tmpPodCastPostItem.Media.Type = postItemNode.ChildNodes[i].Attributes["type"].Value;
                        // If an item has several enclosures, each overwrites Media, so the last
                        // one's url, length and type remain.
                        isPodCast = true;
                        break;
                }
            }

            if (!isPodCast)
            {
                return null;
            }
            else
            {
                return tmpPodCastPostItem;
            }
        }
    }
}
