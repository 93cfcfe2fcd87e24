// Stand-in for the CookComputing XML-RPC client library: a proxy class derives from
// XmlRpcClientProtocol, names its server with [XmlRpcUrl] and its remote methods with
// [XmlRpcMethod]; Invoke posts an XML-RPC methodCall and reads the methodResponse back into the
// method's return type (strings, numbers, booleans, dates, base64 and structs by field name).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Xml;

namespace CookComputing.XmlRpc
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public class XmlRpcUrlAttribute : Attribute
    {
        public XmlRpcUrlAttribute(string uri) { Uri = uri; }

        public string Uri { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class XmlRpcMethodAttribute : Attribute
    {
        public XmlRpcMethodAttribute(string method) { Method = method; }

        public string Method { get; private set; }
    }

    /// <summary>
    /// The fault text is kept only as the exception's Message in this stub; the library's
    /// XmlRpcFaultException also exposes it as a FaultString property.
    /// </summary>
    public class XmlRpcFaultException : Exception
    {
        public XmlRpcFaultException(int faultCode, string faultString) : base(faultString)
        {
            FaultCode = faultCode;
        }

        public int FaultCode { get; private set; }
    }

    public class XmlRpcClientProtocol
    {
        const string DateFormat = "yyyyMMdd'T'HH':'mm':'ss";

        public XmlRpcClientProtocol()
        {
            var url = (XmlRpcUrlAttribute)Attribute.GetCustomAttribute(GetType(), typeof(XmlRpcUrlAttribute));
            Url = url == null ? null : url.Uri;
            Headers = new WebHeaderCollection();
        }

        public string Url { get; set; }

        public WebHeaderCollection Headers { get; private set; }

        public ICredentials Credentials { get; set; }

        public object Invoke(string methodName, object[] parameters)
        {
            MethodInfo method = GetType().GetMethods().First(m => m.Name == methodName && m.IsDefined(typeof(XmlRpcMethodAttribute), true));
            var rpc = (XmlRpcMethodAttribute)Attribute.GetCustomAttribute(method, typeof(XmlRpcMethodAttribute));

            var call = new StringBuilder("<?xml version=\"1.0\"?><methodCall><methodName>");
            call.Append(System.Security.SecurityElement.Escape(rpc.Method ?? methodName)).Append("</methodName><params>");
            foreach (object p in parameters)
                call.Append("<param>").Append(Serialize(p)).Append("</param>");
            call.Append("</params></methodCall>");

            var request = (HttpWebRequest)WebRequest.Create(Url);
            request.Method = "POST";
            request.ContentType = "text/xml";
            request.Headers.Add(Headers);
            request.Credentials = Credentials;
            byte[] body = Encoding.UTF8.GetBytes(call.ToString());
            using (Stream s = request.GetRequestStream())
                s.Write(body, 0, body.Length);

            var doc = new XmlDocument();
            using (WebResponse response = request.GetResponse())
            using (Stream s = response.GetResponseStream())
                doc.Load(s);

            XmlNode fault = doc.SelectSingleNode("/methodResponse/fault/value");
            if (fault != null)
            {
                XmlNode code = fault.SelectSingleNode(".//member[name='faultCode']/value");
                XmlNode text = fault.SelectSingleNode(".//member[name='faultString']/value");
                throw new XmlRpcFaultException(code == null ? 0 : Convert.ToInt32(Deserialize(code, typeof(int))), text == null ? "" : (string)Deserialize(text, typeof(string)));
            }
            XmlNode value = doc.SelectSingleNode("/methodResponse/params/param/value");
            return value == null || method.ReturnType == typeof(void) ? null : Deserialize(value, method.ReturnType);
        }

        static string Serialize(object value)
        {
            string inner;
            // This stub writes a null parameter as an empty string, while the library refuses a
            // null parameter with an exception.
            if (value == null) inner = "<string></string>";
            else if (value is string) inner = "<string>" + System.Security.SecurityElement.Escape((string)value) + "</string>";
            else if (value is bool) inner = "<boolean>" + ((bool)value ? "1" : "0") + "</boolean>";
            else if (value is int) inner = "<i4>" + ((int)value).ToString(CultureInfo.InvariantCulture) + "</i4>";
            else if (value is double) inner = "<double>" + ((double)value).ToString("R", CultureInfo.InvariantCulture) + "</double>";
            else if (value is DateTime) inner = "<dateTime.iso8601>" + ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture) + "</dateTime.iso8601>";
            else if (value is byte[]) inner = "<base64>" + Convert.ToBase64String((byte[])value) + "</base64>";
            else if (value is Array) inner = "<array><data>" + string.Concat(((Array)value).Cast<object>().Select(Serialize)) + "</data></array>";
            else
                inner = "<struct>" + string.Concat(value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                    .Select(f => "<member><name>" + f.Name + "</name>" + Serialize(f.GetValue(value)) + "</member>")) + "</struct>";
            return "<value>" + inner + "</value>";
        }

        static object Deserialize(XmlNode value, Type type)
        {
            XmlNode node = value.SelectSingleNode("*");
            string text = node == null ? value.InnerText : node.InnerText;
            string kind = node == null ? "string" : node.Name;
            // In this stub the tag alone picks the type of the result, so a caller that expects
            // another type gets the tag's own type back; the library checks the tag against the
            // expected type and throws a type mismatch exception.
            switch (kind)
            {
                case "i4":
                case "int":
                    return int.Parse(text, CultureInfo.InvariantCulture);
                case "boolean":
                    return text.Trim() == "1";
                case "double":
                    return double.Parse(text, CultureInfo.InvariantCulture);
                case "dateTime.iso8601":
                    return DateTime.ParseExact(text.Trim(), DateFormat, CultureInfo.InvariantCulture);
                case "base64":
                    return Convert.FromBase64String(text);
                case "array":
                    Type element = type.IsArray ? type.GetElementType() : typeof(object);
                    XmlNodeList items = node.SelectNodes("data/value");
                    Array array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++)
                        array.SetValue(Deserialize(items[i], element), i);
                    return array;
                // Only public instance fields are matched to struct members by name here, both
                // when writing and when reading; the library also maps public properties.
                case "struct":
                    object result = Activator.CreateInstance(type);
                    foreach (XmlNode member in node.SelectNodes("member"))
                    {
                        FieldInfo field = type.GetField(member.SelectSingleNode("name").InnerText);
                        if (field != null)
                            field.SetValue(result, Deserialize(member.SelectSingleNode("value"), field.FieldType));
                    }
                    return result;
                default:
                    return text;
            }
        }
    }
}
