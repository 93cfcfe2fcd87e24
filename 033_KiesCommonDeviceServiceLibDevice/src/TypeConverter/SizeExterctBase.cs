/*
 * Picks one dimension out of a comma-separated list of "width*height" sizes. The base converter
 * splits on ',', takes the size at index _number, splits it on '*' and returns the part at index
 * _width, trimmed. Each subclass fixes that pair through SetOption just before delegating, from
 * (0,0) for the first width to (5,1) for the sixth height.
 */
using System;
using System.Diagnostics;

namespace Kies.Common.DeviceServiceLib.DeviceManagement.TypeConverter
{
    class SizeExterctBase : ITypeConverter
    {
        int _number;
        int _width;

        /// <summary>
        /// Must be called before the base Convert. Until then both fields are 0, which selects the
        /// first width.
        /// </summary>
        protected void SetOption(int number, int width)
        {
            _number = number;
            _width = width;
        }

        public virtual string Convert(string input)
        {
            try
            {
                if (input == null)
                    return null;

                // For "320*240, 176*144" with (1,0), sizes[1] is " 176*144" and the result is
                // "176". A size index past the list, or a height asked of a size without '*',
                // throws and comes back as null.
                string[] sizes = input.Split(',');
                string[] values = sizes[_number].Split('*');
                return values[_width].Trim();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.StackTrace);
                return null;
            }
        }
    }

    /// <summary>
    /// Width and height subclasses come in pairs: SizeExtractWidthN and SizeExtractHeightN read the
    /// Nth size of the list, at index N-1.
    /// </summary>
    class SizeExtractWidth1 : SizeExterctBase
    {
        public override string Convert(string input)
        {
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
}
