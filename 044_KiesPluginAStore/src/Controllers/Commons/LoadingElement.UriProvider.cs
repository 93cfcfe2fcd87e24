/*
 * Holds a LoadingElement's UriProvider; assigning it queues DoDataDownload on a thread-pool thread
 * with the element as state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml;
using System.Threading;
using System.Net;
using System.Windows.Threading;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    public partial class LoadingElement
    {

#region Variables

        private UriProvider uriProvider;
        #endregion

        #region Loader Binding

        /// <summary>
        /// XmlDataProvider 의 Source 로 할당할 데이터를 로딩할 웹사이트 주소를 연결합니다.
        /// </summary>
        public UriProvider UriProvider
        {
            get
            {
                return uriProvider;
            }
            set
            {
                // Stored before queuing so DoDataDownload can see the new value; every assignment,
                // null or repeated, queues another run.
                uriProvider = value;
                ThreadPool.QueueUserWorkItem(new WaitCallback(DoDataDownload), this);
            }
        }

#endregion
    }
}
