/*
 * Holds a name and an untyped value as an IProperty, with settable Name and Value and no schema.
 */
using System;
using CalleVex.Common.Interfaces;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    public class MD_DiaryProperty : IProperty
    {
        private string _name = "";
        private Object _value = null;

        #region IProperty Members

        /// <summary>
        /// Always null, so this property is never tied to a schema ID.
        /// </summary>
        public Guid? SchemaID
        {
            get { return null; }
        }


        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public Object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        #endregion
    }
}
