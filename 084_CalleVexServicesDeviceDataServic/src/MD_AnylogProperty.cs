/*
 * Holds one name and value as an IProperty with no schema: SchemaID is always null, Name starts
 * empty, Value starts null, and both can be set freely.
 */
using System;

using CalleVex.Common.Interfaces;
namespace CalleVex.Services.DeviceDataServiceImpl
{
    public class MD_AnylogProperty : IProperty
    {
        public Nullable<Guid> SchemaID
        {
            get { 
                return null;
            }
        }

        public String Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public Object Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        private String _name = "";
        private Object _value = null;
    }
}
