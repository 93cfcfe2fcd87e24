#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
#endregion Using Directives

namespace CalleVex.Media.MetaData {
    /// <summary>
    /// Reads the EXIF and GPS property items of a picture into name/value text pairs. Names come
    /// from the translation table ("DateTimeOriginal", "Model", "Orientation", "Gps Latitude",
    /// ...); items whose ID the table lacks are left out, and a repeated name keeps its first
    /// value.
    /// </summary>
    public class EXIFextractor : IEnumerable<KeyValuePair<object, object>> {
        private static readonly translation _names = new translation();
        private readonly Dictionary<object, object> _properties = new Dictionary<object, object>();
        private readonly string _separator;
        private readonly string _rationalSeparator;

        /// <summary>
        /// An empty <paramref name="separator"/> prints a GPS coordinate with degree, minute and
        /// second marks, otherwise its three parts joined by it. An empty
        /// <paramref name="rationalSeparator"/> prints other rationals as decimals, otherwise as
        /// numerator and denominator joined by it. A file that is no picture throws.
        /// </summary>
        public EXIFextractor(string file, string separator, string rationalSeparator) {
            _separator = separator;
            _rationalSeparator = rationalSeparator;

            using (Image image = Image.FromFile(file)) {
                foreach (PropertyItem item in image.PropertyItems) {
                    object name = _names[item.Id];
                    if (name == null || _properties.ContainsKey(name) || item.Value == null)
                        continue;
                    try {
                        _properties.Add(name, ValueText(item));
                    }
                    catch (Exception) {
                        // A malformed value leaves this item out.
                    }
                }
            }
        }

        public int Count {
            get { return _properties.Count; }
        }

        public IEnumerator<KeyValuePair<object, object>> GetEnumerator() {
            return _properties.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        private string ValueText(PropertyItem item) {
            byte[] v = item.Value;
            switch (item.Type) {
                case 1: // bytes: the GPS version reads as 2.2.0.0
                    if (item.Id == 0) {
                        string[] parts = new string[v.Length];
                        for (int i = 0; i < v.Length; i++)
                            parts[i] = v[i].ToString();
                        return string.Join(".", parts);
                    }
                    return v.Length > 0 ? v[0].ToString() : string.Empty;
                case 2: // ASCII
                case 7: // undefined: versions such as "0220"
                    return Encoding.ASCII.GetString(v).TrimEnd('\0', ' ');
                case 3: { // short
                    ushort value = BitConverter.ToUInt16(v, 0);
                    if (item.Id == 274 || item.Id == 20521)
                        return OrientationText(value);
                    return value.ToString();
                }
                case 4: // long
                    return BitConverter.ToUInt32(v, 0).ToString();
                case 9: // signed long
                    return BitConverter.ToInt32(v, 0).ToString();
                case 5: // rational
                case 10: // signed rational
                    if (v.Length >= 24 && (item.Id == 2 || item.Id == 4 || item.Id == 7 || item.Id == 20 || item.Id == 22)) {
                        GPSRational gps = new GPSRational(v);
                        return string.IsNullOrEmpty(_separator) ? gps.ToString() : gps.ToString(_separator);
                    }
                    Rational rational = new Rational(v);
                    return string.IsNullOrEmpty(_rationalSeparator) ? rational.ToDouble().ToString() : rational.ToString(_rationalSeparator);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Orientation 1 to 8 as the side that row 0 and column 0 show.
        /// </summary>
        private static string OrientationText(ushort value) {
            switch (value) {
                case 1: return "Top Left";
                case 2: return "Top Right";
                case 3: return "Bottom Right";
                case 4: return "Bottom Left";
                case 5: return "Left Top";
                case 6: return "Right Top";
                case 7: return "Right Bottom";
                case 8: return "Left Bottom";
                default: return value.ToString();
            }
        }
    }
}
