/*
 * Converts the file at a path and returns a string result.
 */
using System;
using System.Windows;

namespace Kies.Interface.Multimedia
{
    public interface IEPubConverter
    {
        string Convert(string filePath);
    }
}
