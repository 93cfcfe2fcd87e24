/*
 * Plain color triple with public byte channels; the parameterless constructor lets XML
 * serialization rebuild instances, with each channel starting at 0.
 */
using System;
using System.Xml.Serialization;
using CalleVex.Common;

namespace CalleVex.Common.Data
{
    [System.Serializable]
    public class RGB
    {
        public byte r;
        public byte g;
        public byte b;

        public RGB() { }

        public RGB(byte r, byte g, byte b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }
    }
}
