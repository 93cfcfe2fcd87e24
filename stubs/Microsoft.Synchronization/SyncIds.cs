// Stand-in for Microsoft Sync Framework (outside code that no registry serves): the ids and versions
// that the sync providers keep in their metadata files (serializable, compared by value).
using System;

namespace Microsoft.Synchronization
{
    [Serializable]
    public class SyncIdFormat
    {
        public bool IsVariableLength { get; set; }
        public ushort Length { get; set; }
    }

    [Serializable]
    public class SyncIdFormatGroup
    {
        private readonly SyncIdFormat _ItemIdFormat = new SyncIdFormat();
        private readonly SyncIdFormat _ReplicaIdFormat = new SyncIdFormat();
        private readonly SyncIdFormat _ChangeUnitIdFormat = new SyncIdFormat();

        public SyncIdFormat ItemIdFormat { get { return _ItemIdFormat; } }
        public SyncIdFormat ReplicaIdFormat { get { return _ReplicaIdFormat; } }
        public SyncIdFormat ChangeUnitIdFormat { get { return _ChangeUnitIdFormat; } }
    }

    /// <summary>
    /// A globally unique id: an 8-byte prefix and a GUID.
    /// </summary>
    [Serializable]
    public struct SyncGlobalId
    {
        private readonly ulong _Prefix;
        private readonly Guid _UniqueId;

        public SyncGlobalId(ulong prefix, Guid uniqueId)
        {
            _Prefix = prefix;
            _UniqueId = uniqueId;
        }

        public ulong Prefix { get { return _Prefix; } }
        public Guid UniqueId { get { return _UniqueId; } }
    }

    /// <summary>
    /// Id of a replica or an item, compared by its bytes.
    /// </summary>
    [Serializable]
    public class SyncId : IEquatable<SyncId>
    {
        private readonly byte[] _Bytes;

        public SyncId(Guid id)
        {
            _Bytes = id.ToByteArray();
        }

        public SyncId(SyncGlobalId id)
        {
            _Bytes = new byte[24];
            BitConverter.GetBytes(id.Prefix).CopyTo(_Bytes, 0);
            id.UniqueId.ToByteArray().CopyTo(_Bytes, 8);
        }

        public SyncId(byte[] id)
        {
            _Bytes = (byte[])id.Clone();
        }

        public byte[] RawId
        {
            get { return (byte[])_Bytes.Clone(); }
        }

        public bool Equals(SyncId other)
        {
            if ((object)other == null || other._Bytes.Length != _Bytes.Length)
                return false;
            for (int i = 0; i < _Bytes.Length; i++)
            {
                if (_Bytes[i] != other._Bytes[i])
                    return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SyncId);
        }

        public override int GetHashCode()
        {
            int hash = 17;
            foreach (byte b in _Bytes)
                hash = hash * 31 + b;
            return hash;
        }

        public static bool operator ==(SyncId left, SyncId right)
        {
            return (object)left == null ? (object)right == null : left.Equals(right);
        }

        public static bool operator !=(SyncId left, SyncId right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            return BitConverter.ToString(_Bytes).Replace("-", "");
        }
    }

    /// <summary>
    /// A version: the key of the replica that made the change (in the key map of the knowledge it is
    /// read with; 0 is the replica itself) and that replica's tick count at the change.
    /// </summary>
    [Serializable]
    public class SyncVersion : IEquatable<SyncVersion>
    {
        public static readonly SyncVersion UnknownVersion = new SyncVersion(0, 0);

        private readonly uint _ReplicaKey;
        private readonly ulong _TickCount;

        public SyncVersion(uint replicaKey, ulong tickCount)
        {
            _ReplicaKey = replicaKey;
            _TickCount = tickCount;
        }

        public uint ReplicaKey { get { return _ReplicaKey; } }
        public ulong TickCount { get { return _TickCount; } }

        public bool Equals(SyncVersion other)
        {
            return (object)other != null && other._ReplicaKey == _ReplicaKey && other._TickCount == _TickCount;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SyncVersion);
        }

        public override int GetHashCode()
        {
            return _ReplicaKey.GetHashCode() ^ _TickCount.GetHashCode();
        }

        public static bool operator ==(SyncVersion left, SyncVersion right)
        {
            return (object)left == null ? (object)right == null : left.Equals(right);
        }

        public static bool operator !=(SyncVersion left, SyncVersion right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            return string.Format("({0},{1})", _ReplicaKey, _TickCount);
        }
    }
}
