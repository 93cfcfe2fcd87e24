using System.Security;
using System.Security.AccessControl;

using Kies.Common;
using Kies.Common.MDG;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Plugin.MDGLib.CommonForMDG;
