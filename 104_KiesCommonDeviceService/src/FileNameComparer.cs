/*
 * Compares path strings by their final file-name segment alone, ignoring directories and letter
 * case, as in hashed sets or dictionaries.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Kies.Common.DeviceService
{
    public class FileNameComparer : IEqualityComparer<string>
    {
        public bool Equals(string x, string y)
        {
            // A null on either side, even both, counts as unequal.
            if (x == null || y == null) return false;
            return Path.GetFileName(x).ToLowerInvariant() == Path.GetFileName(y).ToLowerInvariant();
        }
        public int GetHashCode(string obj)
        {
            return Path.GetFileName(obj).ToLowerInvariant().GetHashCode();
        }
    }
}
