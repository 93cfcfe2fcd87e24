using System.Text;

namespace CalleVex.Common.Util.VCardUtil
{
    /// <summary>
    /// A telephone number of a vCard with its kind and its speed-dial shortcut (-1: none).
    /// </summary>
    public class PhoneNumber
    {
        public PhoneNumber(string number, PhoneNumberType type, int shortCut)
        {
            Number = number;
            Type = type;
            ShortCut = shortCut;
        }

        public string Number { get; set; }

        public PhoneNumberType Type { get; set; }

        public int ShortCut { get; set; }

        /// <summary>
        /// Reads a TEL line: "number[;shortcut]", where an escaped "\;" stays part of the number,
        /// and the kind comes from the parameters (HOME, WORK, CELL, ...).
        /// </summary>
        internal static PhoneNumber Parse(VCardItem item)
        {
            string[] parts = item.Value.Replace("\\;", "\0").Split(';');
            string number = VCardUtil.convertHexCode2(parts[0].Replace("\0", ";").Replace("\r", "").Replace("\n", ""));
            int shortCut;
            if (parts.Length < 2 || !int.TryParse(parts[1], out shortCut))
                shortCut = -1;
            return new PhoneNumber(number, GetPhoneNumberType(item.ParametersString), shortCut);
        }

        private static PhoneNumberType GetPhoneNumberType(string parameters)
        {
            PhoneNumberType type = PhoneNumberType.NotSpecified;
            foreach (string parameter in parameters.ToUpperInvariant().Split(';', ','))
            {
                string name = parameter.StartsWith("TYPE=") ? parameter.Substring(5) : parameter;
                switch (name)
                {
                    case "PREF": type |= PhoneNumberType.Preferred; break;
                    case "HOME": type |= PhoneNumberType.Home; break;
                    case "MSG": type |= PhoneNumberType.Msg; break;
                    case "WORK": type |= PhoneNumberType.Work; break;
                    case "VOICE": type |= PhoneNumberType.Voice; break;
                    case "FAX": type |= PhoneNumberType.Fax; break;
                    case "CELL": type |= PhoneNumberType.Cellular; break;
                    case "VIDEO": type |= PhoneNumberType.Video; break;
                    case "PAGER": type |= PhoneNumberType.Pager; break;
                    case "BBS": type |= PhoneNumberType.BBS; break;
                    case "MODEM": type |= PhoneNumberType.Modem; break;
                    case "CAR": type |= PhoneNumberType.Car; break;
                    case "ISDN": type |= PhoneNumberType.ISDN; break;
                    case "PCS": type |= PhoneNumberType.PCS; break;
                    case "X-PUSHTOTALK": type |= PhoneNumberType.PUSHTOTALK; break;
                    case "INTERNET": type |= PhoneNumberType.INTERNET; break;
                }
            }
            return type;
        }
    }

    /// <summary>
    /// Decoding of vCard values.
    /// </summary>
    public partial class VCardUtil
    {
        /// <summary>
        /// Text encoding of the decoded bytes of a quoted-printable value.
        /// </summary>
        public static Encoding Encoding = Encoding.UTF8;

        /// <summary>
        /// Decodes a quoted-printable value: each "=XX" gives the byte XX, runs of such bytes are
        /// decoded together (so a multi-byte character stays whole), and other characters stay as
        /// they are. A value without '=' comes back unchanged.
        /// </summary>
        public static string convertHexCode2(string src)
        {
            if (src == null || src.IndexOf('=') < 0)
                return src;

            StringBuilder result = new StringBuilder();
            System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
            for (int i = 0; i < src.Length; i++)
            {
                int value;
                if (src[i] == '=' && i + 2 < src.Length
                    && int.TryParse(src.Substring(i + 1, 2), System.Globalization.NumberStyles.HexNumber, null, out value))
                {
                    bytes.Add((byte)value);
                    i += 2;
                    continue;
                }
                if (bytes.Count > 0)
                {
                    result.Append(Encoding.GetString(bytes.ToArray()));
                    bytes.Clear();
                }
                result.Append(src[i]);
            }
            if (bytes.Count > 0)
                result.Append(Encoding.GetString(bytes.ToArray()));
            return result.ToString();
        }
    }
}
