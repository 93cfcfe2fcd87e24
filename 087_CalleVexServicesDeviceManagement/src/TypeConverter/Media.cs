/*
 * Converters for media settings read from a device. They split "width*height" sizes, pick one size
 * from a comma list, turn yes/no options into mode names, build default folder paths, choose a
 * volume value and join colour lists. The SizeExtract classes share SizeExterctBase: each override
 * first stores its list index and part index with SetOption, then lets the base Convert read them.
 * Most exceptions are traced and turned into null.
 */
using System;
using System.Diagnostics;

namespace CalleVex.Services.DeviceManagementImpl.TypeConverter
{
    class Width : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                if (input == null)
                    return null;
                // "176*220" gives "176"; text without '*' comes back whole, trimmed.
                string[] strarrInput = input.Split('*');
                return strarrInput[0].Trim();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }
            return null;
        }
    }
    class Height : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                if (input == null)
                    return null;
                // Returns the second '*'-separated part, trimmed; with no '*' the indexing fails
                // and null is returned.
                string[] strarrInput = input.Split('*');
                return strarrInput[1].Trim();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }
            return null;
        }
    }

    class SizeExterctBase : ITypeConverter
    {
        /// <summary>
        /// _number selects the comma-separated entry and _width the part of that entry, 0 for the
        /// width and 1 for the height. Both start at 0, so the base class on its own returns the
        /// first width.
        /// </summary>
        private int _number = 0;
        private int _width = 0;
        protected void SetOption(int number, int width)
        {
            this._number = number;
            this._width = width;
        }
        public virtual string Convert(string input)
        {
            try
            {
                if (input == null)
                    return null;
                // With options (1, 1), "128*160, 176*220" picks " 176*220" and returns "220"; Trim
                // removes the space after the comma. An index beyond the list is traced and gives
                // null.
                string[] strSplitOutside = input.Split(',');
                string[] result = strSplitOutside[_number].Split('*');
                return result[_width].Trim();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }
            return null;
        }
    }

    class SizeExtractWidth1 : SizeExterctBase
    {
        public override string Convert(string input)
        {
            // Must run before base.Convert, which reads the values it stores.
            SetOption(0, 0);
            return base.Convert(input);
        }
    }

    class SizeExtractHeight1 : SizeExterctBase
    {
        public override string Convert(string input)
        {
            SetOption(0, 1);
            return base.Convert(input);
        }
    }

    class SizeExtractWidth2 : SizeExterctBase
    {
        public override string Convert(string input)
        {
            SetOption(1, 0);
            return base.Convert(input);
        }
    }

    class SizeExtractHeight2 : SizeExterctBase
    {
        public override string Convert(string input)
        {
            SetOption(1, 1);
            return base.Convert(input);
        }
    }
    class SizeExtractWidth3 : SizeExterctBase
    {
        public override string Convert(string input)
        {
            SetOption(2, 0);
            return base.Convert(input);
        }
    }

    class SizeExtractHeight3 : SizeExterctBase
    {
        public override string Convert(string input)
        {
            SetOption(2, 1);
            return base.Convert(input);
        }
    }
    class SizeExtractWidth4 : SizeExterctBase
    {
        public override string Convert(string input)
        {
            SetOption(3, 0);
            return base.Convert(input);
        }
    }

    class SizeExtractHeight4 : SizeExterctBase
    {
        public override string Convert(string input)
        {
            SetOption(3, 1);
            return base.Convert(input);
        }
    }
    class SizeExtractWidth5 : SizeExterctBase
    {
        public override string Convert(string input)
        {
            SetOption(4, 0);
            return base.Convert(input);
        }
    }

    class SizeExtractHeight5 : SizeExterctBase
    {
        public override string Convert(string input)
        {
            SetOption(4, 1);
            return base.Convert(input);
        }
    }
    class SizeExtractWidth6 : SizeExterctBase
    {
        public override string Convert(string input)
        {
            SetOption(5, 0);
            return base.Convert(input);
        }
    }

    class SizeExtractHeight6 : SizeExterctBase
    {
        public override string Convert(string input)
        {
            SetOption(5, 1);
            return base.Convert(input);
        }
    }

    class TranserOption : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                if (input == null)
                {
                    return null;
                }

                // Ignores letter case: YES gives Auto, NO gives UseSizeTable, and anything else
                // gives null.
                input = input.ToUpper();
                if (input == "YES")
                {
                    return "Auto";
                }
                else if (input == "NO")
                {
                    return "UseSizeTable";
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }
            return null;
        }
    }

    class BasicAlbum : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                if (input == null)
                {
                    return null;
                }
                // Leading backslashes are dropped. A path ending in '\' gets the fixed album name
                // added directly; otherwise trailing '/' characters are removed and '\' plus the
                // name is added, so "\Pictures/" and "Pictures\" both become "Pictures\" followed
                // by the name. Empty input also takes the first branch, because -1 from
                // LastIndexOf equals Length - 1, so the name alone is returned.
                input = input.TrimStart('\\');
                if (input.LastIndexOf('\\') == input.Length - 1)
                    return input + "기본앨범";
                input = input.TrimEnd('/');
                return input + @"\기본앨범";
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }

            return null;
        }
    }

    class BasicFolder : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                if (input == null)
                {
                    return null;
                }
                // Same steps as BasicAlbum, with a different fixed folder name.
                input = input.TrimStart('\\');
                if (input.LastIndexOf('\\') == input.Length - 1)
                    return input + "기본폴더";
                input = input.TrimEnd('/');
                return input + @"\기본폴더";
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }
            return null;
        }
    }

    class MMDAVolumeCalculate : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                if (input == null) return null;
                string[] inputsplit = input.Split('&');
                // Exactly six '&' fields are required: a kind followed by five integers, in the
                // order dev, sbl, hdl, min, max. A "(null)" field counts as 0, and other
                // non-numeric text is traced and gives null.
                if (inputsplit.GetLength(0) != 6) return null;
                string kind = inputsplit[0];
                int dev_value = inputsplit[1] == "(null)" ? 0 : Int32.Parse(inputsplit[1]);
                int sbl_value = inputsplit[2] == "(null)" ? 0 : Int32.Parse(inputsplit[2]);
                int hdl_value = inputsplit[3] == "(null)" ? 0 : Int32.Parse(inputsplit[3]);
                int dev_min_value = inputsplit[4] == "(null)" ? 0 : Int32.Parse(inputsplit[4]);
                int dev_max_value = inputsplit[5] == "(null)" ? 0 : Int32.Parse(inputsplit[5]);

                switch (kind)
                {
                    case "SKT":
                        // For this kind, hdl is capped at max - min: with min 0 and max 100, hdl
                        // 150 gives "100" and hdl 40 gives "40". The next kind returns dev as
                        // given, the third returns sbl, and an unknown kind gives null.
                        if (dev_max_value - dev_min_value < hdl_value)
                        {
                            dev_value = dev_max_value - dev_min_value;
                        }
                        else
                        {
                            dev_value = hdl_value;
                        }
                        return dev_value.ToString();
                    case "RENLENIX":
                        return dev_value.ToString();
                    case "LGT":
                        return sbl_value.ToString();
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }
            return null;
        }
    }


    class UseTransferTempFile : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                if (input == null)
                {
                    return null;
                }

                input = input.ToUpper();
                // Only YES, in any letter case, yields the fixed temporary file name; other input
                // gives null.
                if (input == "YES")
                {
                    return @"temp.quavilortemporaryfile";
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
    }

    class MemoColorTableConverter : ITypeConverter
    {
        public string Convert(string input)
        {
            try
            {
                // Joins the '&' fields with ", " and skips "(null)" markers in any letter case, so
                // "A&(null)&B" gives "A, B". UniqueNumber counts every field, skipped ones
                // included, so the separator goes before each kept field except the one at
                // position 0. Null input is traced and gives null.
                string[] inputsplit = input.Split('&');
                string ResultString = "";
                int UniqueNumber = 0;
                foreach (string color in inputsplit)
                {
                    if (color.ToUpper() != "(NULL)")
                    {
                        if (UniqueNumber > 0)
                            ResultString += ", ";
                        ResultString += color;
                    }
                    UniqueNumber++;
                }
                return ResultString;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }

            return null;
        }
    }
}
