using System;
using System.Collections.Generic;
using Claunia.PropertyList;

namespace Kies.Plugin.DeviceHost.Popup.AppleMDG
{
    /// <summary>
    /// Reads a property list of an Apple backup (binary, XML or ASCII, read by the plist-cil
    /// package) into plain values: an array becomes a Dictionary&lt;int, object&gt; keyed by its
    /// indexes, a dictionary a Dictionary&lt;string, object&gt;, a number a long, double or bool, a
    /// string a string, data a byte[] and a date a DateTime.
    /// </summary>
    public class PListParser
    {
        public object doParse(byte[] data)
        {
            return ToValue(PropertyListParser.Parse(data));
        }

        private static object ToValue(NSObject obj)
        {
            NSArray array = obj as NSArray;
            if (array != null)
            {
                Dictionary<int, object> items = new Dictionary<int, object>();
                for (int i = 0; i < array.Count; i++)
                    items.Add(i, ToValue(array[i]));
                return items;
            }
            NSDictionary dict = obj as NSDictionary;
            if (dict != null)
            {
                Dictionary<string, object> items = new Dictionary<string, object>();
                foreach (KeyValuePair<string, NSObject> item in dict)
                    items.Add(item.Key, ToValue(item.Value));
                return items;
            }
            NSNumber number = obj as NSNumber;
            if (number != null)
            {
                if (number.isBoolean())
                    return number.ToBool();
                if (number.isInteger())
                    return number.ToLong();
                return number.ToDouble();
            }
            NSString str = obj as NSString;
            if (str != null)
                return str.Content;
            NSData bytes = obj as NSData;
            if (bytes != null)
                return bytes.Bytes;
            NSDate date = obj as NSDate;
            if (date != null)
                return date.Date;
            return obj == null ? null : obj.ToObject();
        }
    }
}
