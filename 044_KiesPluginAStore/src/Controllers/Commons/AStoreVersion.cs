using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    /// <summary>
    /// Holds a version as a list of integers, compared part by part from the left. Parts compare as
    /// numbers, so "1.10" &gt; "1.9". When one list is a prefix of the other, the shorter is lower:
    /// "1.2" &lt; "1.2.0" and "1.2" != "1.2.0".
    /// </summary>
    public sealed class AStoreVersion
    {
        private string _version;
        private List<int> _versionList;
        public List<int> VersionList
        {
            get
            {
                return _versionList;
            }
        }

        public AStoreVersion(string version)
            : this(version, new char[] { '.' })
        {

        }


        public AStoreVersion(string version, char[] separator)
        {
            InitializeVersion(version, separator);
        }

        void InitializeVersion(string version, char[] separator)
        {
            _version = version;
            int temp = 0;
            this._versionList = new List<int>();
            // Every part must parse as Int32, or FormatException is thrown. An empty string,
            // "1..2", a trailing dot, or a part above Int32.MaxValue all throw. A null version
            // throws at Split.
            string[] split = version.Split(separator);

            for (int i = 0; i < split.Length; i++)
            {
                temp = 0;
                if (Int32.TryParse(split[i], out temp))
                {
                    this._versionList.Add(temp);
                }
                else
                {
                    throw new FormatException("Version parsing error!");
                }
            }
        }

        /// <summary>
        /// '!=' operator for comparing object.
        /// </summary>
        /// <param name="v1"> AStoreVersion type object.</param>
        /// <param name="v2"> AStoreVersion type object.</param>
        /// <returns> true - if v1 != v2, false - if v1 == v2</returns>
        public static bool operator !=(AStoreVersion v1, AStoreVersion v2)
        {
            // Both operands must be non-null, or NullReferenceException is thrown.
            List<int> iV1 = v1.VersionList;
            List<int> iV2 = v2.VersionList;

            if (iV1.Count != iV2.Count)
                return true;
            for (int i = 0; i < iV1.Count; i++)
            {
                if (iV1[i] != iV2[i])
                    return true;
            }

            return false;
        }



        /// <summary>
        /// '&lt;' operator for comparing object.
        /// </summary>
        /// <param name="v1"> AStoreVersion type object.</param>
        /// <param name="v2"> AStoreVersion type object.</param>
        /// <returns> true - if v1 &lt; v2, false - if v1 &gt;= v2</returns>
        public static bool operator <(AStoreVersion v1, AStoreVersion v2)
        {
            List<int> iV1 = v1.VersionList;
            List<int> iV2 = v2.VersionList;

            // Only the shared leading parts are compared, and the first difference decides.
            int len = iV1.Count <= iV2.Count ? iV1.Count : iV2.Count;
            for (int i = 0; i < len; i++)
            {
                if (iV1[i] < iV2[i])
                    return true;

                if (iV1[i] > iV2[i])
                    return false;
            }

            // When all shared parts are equal, the version with fewer parts is lower.
            if (iV1.Count < iV2.Count)
                return true;

            return false;
        }

        /// <summary>
        /// '&lt;=' operator for comparing object.
        /// </summary>
        /// <param name="v1"> AStoreVersion type object.</param>
        /// <param name="v2"> AStoreVersion type object.</param>
        /// <returns> true - if v1 &lt;= v2, false - if v1 &gt; v2</returns>
        public static bool operator <=(AStoreVersion v1, AStoreVersion v2)
        {
            List<int> iV1 = v1.VersionList;
            List<int> iV2 = v2.VersionList;

            int len = iV1.Count <= iV2.Count ? iV1.Count : iV2.Count;
            for (int i = 0; i < len; i++)
            {
                if (iV1[i] < iV2[i])
                    return true;

                if (iV1[i] > iV2[i])
                    return false;
            }

            // Same as '<' except that equal versions give true.
            if (iV1.Count <= iV2.Count)
                return true;

            return false;
        }


        /// <summary>
        /// '==' operator for comparing object.
        /// </summary>
        /// <param name="v1"> AStoreVersion type object.</param>
        /// <param name="v2"> AStoreVersion type object.</param>
        /// <returns> true - if v1 == v2, false - if v1 != v2</returns>
        public static bool operator ==(AStoreVersion v1, AStoreVersion v2)
        {
            // "v == null" calls this operator and throws on the null side, so test for null with
            // ReferenceEquals or 'is'.
            List<int> iV1 = v1.VersionList;
            List<int> iV2 = v2.VersionList;

            if (iV1.Count != iV2.Count)
                return false;
            for (int i = 0; i < iV1.Count; i++)
            {
                if (iV1[i] != iV2[i])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// '&gt;' operator for comparing object.
        /// </summary>
        /// <param name="v1"> AStoreVersion type object.</param>
        /// <param name="v2"> AStoreVersion type object.</param>
        /// <returns> true - if v1 &gt; v2, false - if v1 &lt;= v2</returns>
        public static bool operator >(AStoreVersion v1, AStoreVersion v2)
        {
            List<int> iV1 = v1.VersionList;
            List<int> iV2 = v2.VersionList;

            int len = iV1.Count <= iV2.Count ? iV1.Count : iV2.Count;
            for (int i = 0; i < len; i++)
            {
                if (iV1[i] > iV2[i])
                    return true;

                if (iV1[i] < iV2[i])
                    return false;
            }

            if (iV1.Count > iV2.Count)
                return true;

            return false;
        }

        /// <summary>
        /// '&gt;=' operator for comparing object.
        /// </summary>
        /// <param name="v1"> AStoreVersion type object.</param>
        /// <param name="v2"> AStoreVersion type object.</param>
        /// <returns> true - if v1 &gt;= v2, false - if v1 &lt; v2</returns>
        public static bool operator >=(AStoreVersion v1, AStoreVersion v2)
        {
            List<int> iV1 = v1.VersionList;
            List<int> iV2 = v2.VersionList;

            int len = iV1.Count <= iV2.Count ? iV1.Count : iV2.Count;
            for (int i = 0; i < len; i++)
            {
                if (iV1[i] > iV2[i])
                    return true;

                if (iV1[i] < iV2[i])
                    return false;
            }

            if (iV1.Count >= iV2.Count)
                return true;

            return false;
        }



        /// <summary>
        /// Return _version value in string.
        /// </summary>
        /// <returns>version string</returns>
        public override string ToString()
        {
            return _version;
        }



        public override bool Equals(object obj)
        {
            // A null or non-AStoreVersion obj gives false before == is reached.
            if (obj is AStoreVersion && this == (AStoreVersion)obj)
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
