/*
 * Partial piece of AStoreRegistryEngine that owns a RijndaelEncryption instance and, through
 * SetStoreInfo, empties the remembered previous-store values while taking on a new service-country
 * list.
 */
using System;
using System.Collections.Generic;

using Kies.Interface.Framework;

using Kies.Plugin.StoreLib.Utils;

using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.Commons;

namespace Kies.Plugin.AStore.Controllers.Engines
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public sealed partial class AStoreRegistryEngine
    {

        private RijndaelEncryption _encryption = new RijndaelEncryption();
        
        // for store

        public void SetStoreInfo(List<Country> serviceCountries)
        {
            // All three previous-store fields are reset together, so none keeps a value left from
            // an earlier call.
            _prevStoreGALSAREN = String.Empty;
            _prevStoreNationCode = String.Empty;
            _prevStoreUri = String.Empty;

            // for stores
            _serviceCountryList = serviceCountries;
        }
    }
}
