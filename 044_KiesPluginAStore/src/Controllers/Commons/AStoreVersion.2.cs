/*
 * Parses a separator-delimited version string into a list of integers and compares two versions
 * part by part. The constructor splits the text and rejects any piece that is not an integer. The
 * operators then walk both lists from the left, so "2.10" is greater than "2.9" because 10 beats 9
 * as a number. When one list is a prefix of the other, the shorter list ranks lower, so "1.2" <
 * "1.2.0" and the two are not equal. ToString returns the text exactly as given.
 */
using System;
using System.Collections.Generic;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    public sealed class AStoreVersion
    {
        private string _version;
        private List<int> _versionList;


        /// <summary>
        /// Returns the live list rather than a copy, so a caller that edits it changes how this
        /// instance compares.
        /// </summary>
        public List<int> VersionList
        {
            get { return _versionList; }
        }

        public AStoreVersion(string version) : this(version, new char[] { '.' })
        { }

        public AStoreVersion(string version, char[] separator)
        {
            InitializeVersion(version, separator);
        }

        private void InitializeVersion(string version, char[] separator)
        {
            _version = version;
            int tmpNum = 0;

            _versionList = new List<int>();
            // Split keeps empty pieces, so "1..2" or a trailing separator yields an empty string
            // that fails TryParse and throws. A null version throws NullReferenceException here.
            string[] verArray = version.Split(separator);
            for (int i = 0; i < verArray.Length; i++)
            {
                tmpNum = 0;

                if (Int32.TryParse(verArray[i], out tmpNum) == true)
                {
                    _versionList.Add(tmpNum);
                }
                else
                {
                    // A single non-integer piece aborts construction, so a caller never receives a
                    // half-parsed version; a signed piece such as "-1" still parses.
                    throw new FormatException("Version parsing error!");
                }
            }
        }
        #region AStore Version: Overloading operator

        /// <summary>
        /// Mirrors == exactly: a different number of parts alone makes two versions unequal, so
        /// "1.0" != "1" is true. Both operands are dereferenced, so a null on either side throws.
        /// </summary>
        public static bool operator !=(AStoreVersion v1, AStoreVersion v2)
        {
            List<int> v1Versions = v1.VersionList;
            List<int> v2Versions = v2.VersionList;
            if (v1Versions.Count != v2Versions.Count)
            {
                return true;
            }
            for (int i = 0; i < v1Versions.Count; i++)
            {
                if (v1Versions[i] != v2Versions[i])
                {
                    return true;
                }
            }
            return false;
        }
        public static bool operator <(AStoreVersion v1, AStoreVersion v2)
        {
            List<int> v1Versions = v1.VersionList;
            List<int> v2Versions = v2.VersionList;
            // Holds the shorter of the two counts, so the loop never indexes past the end of
            // either list.
            int maxLength = v1Versions.Count <= v2Versions.Count ? v1Versions.Count : v2Versions.Count;

            for (int i = 0; i < maxLength; i++)
            {
                if (v1Versions[i] < v2Versions[i])
                {
                    return true;
                }
                else if (v1Versions[i] > v2Versions[i])
                {
                    return false;
                }
            }
            // All shared parts matched, so the shorter version is the smaller one, e.g. "3.1" <
            // "3.1.5"; equal lengths give false.
            if (v1Versions.Count < v2Versions.Count)
            {
                return true;
            }
            return false;
        }
        public static bool operator <=(AStoreVersion v1, AStoreVersion v2)
        {
            List<int> v1Versions = v1.VersionList;
            List<int> v2Versions = v2.VersionList;
            int maxLength = v1Versions.Count <= v2Versions.Count ? v1Versions.Count : v2Versions.Count;

            for (int i = 0; i < maxLength; i++)
            {
                if (v1Versions[i] < v2Versions[i])
                {
                    return true;
                }
                else if (v1Versions[i] > v2Versions[i])
                {
                    return false;
                }
            }
            // Equal lengths count as less-or-equal, so "3.1" <= "3.1" is true; the only false case
            // here is v1 having more parts.
            if (v1Versions.Count <= v2Versions.Count)
            {
                return true;
            }
            return false;
        }
        public static bool operator ==(AStoreVersion v1, AStoreVersion v2)
        {
            List<int> v1Versions = v1.VersionList;
            List<int> v2Versions = v2.VersionList;
            if (v1Versions.Count != v2Versions.Count)
            {
                return false;
            }
            for (int i = 0; i < v1Versions.Count; i++)
            {
                if (v1Versions[i] != v2Versions[i])
                {
                    return false;
                }
            }
            return true;
        }
        public static bool operator >(AStoreVersion v1, AStoreVersion v2)
        {
            List<int> v1Versions = v1.VersionList;
            List<int> v2Versions = v2.VersionList;
            int maxLength = v1Versions.Count <= v2Versions.Count ? v1Versions.Count : v2Versions.Count;

            for (int i = 0; i < maxLength; i++)
            {
                if (v1Versions[i] > v2Versions[i])
                {
                    return true;
                }
                else if (v1Versions[i] < v2Versions[i])
                {
                    return false;
                }
            }
            // Reached only when every shared part is equal; v1 wins only if it has extra parts,
            // e.g. "4.0.1" > "4.0".
            if (v1Versions.Count > v2Versions.Count)
            {
                return true;
            }
            return false;
        }
        public static bool operator >=(AStoreVersion v1, AStoreVersion v2)
        {
            List<int> v1Versions = v1.VersionList;
            List<int> v2Versions = v2.VersionList;
            int maxLength = v1Versions.Count <= v2Versions.Count ? v1Versions.Count : v2Versions.Count;

            for (int i = 0; i < maxLength; i++)
            {
                if (v1Versions[i] > v2Versions[i])
                {
                    return true;
                }
                else if (v1Versions[i] < v2Versions[i])
                {
                    return false;
                }
            }
            // Equal versions, or v1 with extra parts, give true; "4.0" >= "4.0.1" is false.
            if (v1Versions.Count >= v2Versions.Count)
            {
                return true;
            }
            return false;
        }

        #endregion

        public override string ToString()
        {
            return _version;
        }

        public override bool Equals(object obj)
        {
            // Goes through ==, so two distinct instances parsed from the same text are equal; a
            // null or non-AStoreVersion obj gives false.
            return obj is AStoreVersion && this == (AStoreVersion)obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
