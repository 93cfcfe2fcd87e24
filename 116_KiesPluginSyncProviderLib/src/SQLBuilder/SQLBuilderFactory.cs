/*
 * Creates the SQL builder for a device connection: each call returns a new SqlBuilderCommon,
 * initialized with that same connection.
 */
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Plugin.SyncProviderLib.SQLBuilder
{
    class SQLBuilderFactory
    {
        public static SQLBuilderBase GetSQLBuidler(IDeviceConnection devCon)
        {
            SQLBuilderBase _builder = null;
            _builder = new SqlBuilderCommon(devCon);

            if (_builder != null)
                _builder.Initialize(devCon);

            return _builder;
        }
    }
}
