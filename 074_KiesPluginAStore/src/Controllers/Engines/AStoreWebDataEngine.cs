/*
 * Declares AStoreWebDataEngine as internal, sealed and partial, holding one private field, hl, of
 * type EventHandler<EventArgs>. The named regions around it enclose no other members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Xml.Linq;
using System.Threading;
using System.IO;
using System.Runtime.CompilerServices;
using Kies.Plugin.AStore.Controllers.Utils;
using System.Windows;
using Kies.Plugin.AStore.Controllers.Engines.LocalDataEngine;
using Kies.Plugin.AStore.Properties;
using System.Net.Cache;
using Kies.Plugin.AStore.Views;


namespace Kies.Plugin.AStore.Controllers.Engines
{
    internal sealed partial class AStoreWebDataEngine
    {

#region Member Variables
#endregion Member Variables
#region Constructor/Destructor
#endregion Constructor/Destructor
#region Public Function
#endregion Public Function
#region Request Callback
#endregion Reqeust Callback
#region Private Function
#region Download Package(XML)
#endregion Download Package(XML)
#region Validation/Parsing
#endregion Validation/Parsing
#endregion Private Function
#region Properties/Fields

        #endregion Properties/Fields

        #region Events

        /// <summary>
        /// It holds the default null until some member of AStoreWebDataEngine assigns it.
        /// </summary>
        private EventHandler<EventArgs> hl;

#endregion Events
#region Cookie Handle
               

        #endregion Cookie Handle
    }
}
