/*
 * Holds one named parameter value behind IProperty. SchemaID always returns null. Name starts
 * empty and Value starts null until they are set.
 */
using System;
using CalleVex.Common.Interfaces;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    // # 191 : 파라미터 처리를 위해 DataProperty Class 로 List의 형태로 파라미터를 감싸 처리한다.
    public class DataProperty : IProperty
    {
        public Guid? SchemaID
        {
            get { return null; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        private string _name = "";
        private object _value = null;
    }
}
