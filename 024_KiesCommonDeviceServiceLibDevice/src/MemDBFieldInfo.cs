/*
 * Maps a field name and a scheme type token to a CLR type: "STRING" gives string, "NUMBER" gives
 * int and "DATE" gives DateTime, while any other token leaves Type null.
 */
using System;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class MemDBFieldInfo
    {
        public MemDBFieldInfo(string name, string type)
        {
            _name = name;
            if(type=="STRING")
                _type = typeof(String);
            else if(type=="NUMBER")
                _type = typeof(int);
            else if (type == "DATE")
                _type = typeof(DateTime);
        }

        private string _name;
        private Type _type;

        public string Name { get { return _name; } }
        public Type Type { get { return _type; } }
    }
}
