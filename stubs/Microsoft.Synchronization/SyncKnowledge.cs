// Stand-in for Microsoft Sync Framework (outside code that no registry serves): the knowledge of a
// replica, kept as a clock vector (for each replica it has heard of, the highest tick count of that
// replica's changes it holds). Replica keys index the knowledge's own replica list; key 0 is the
// replica itself.
using System;
using System.Collections.Generic;

namespace Microsoft.Synchronization
{
    [Serializable]
    public class SyncKnowledge
    {
        private readonly SyncIdFormatGroup _IdFormats;
        private List<SyncId> _Replicas = new List<SyncId>();
        private List<ulong> _Clock = new List<ulong>();

        public SyncKnowledge(SyncIdFormatGroup idFormats, SyncId replicaId, ulong tickCount)
        {
            _IdFormats = idFormats;
            _Replicas.Add(replicaId);
            _Clock.Add(tickCount);
        }

        public SyncId ReplicaId
        {
            get { return _Replicas[0]; }
        }

        /// <summary>
        /// Records that the replica holds all its own changes up to tickCount.
        /// </summary>
        public void SetLocalTickCount(ulong tickCount)
        {
            _Clock[0] = tickCount;
        }

        public SyncKnowledge Clone()
        {
            SyncKnowledge clone = (SyncKnowledge)MemberwiseClone();
            clone._Replicas = new List<SyncId>(_Replicas);
            clone._Clock = new List<ulong>(_Clock);
            return clone;
        }

        /// <summary>
        /// Returns whether the change with the given version (keyed in this knowledge) is known.
        /// </summary>
        public bool Contains(SyncId replicaId, SyncId itemId, SyncVersion version)
        {
            if (version.ReplicaKey >= _Clock.Count)
                return false;
            return version.TickCount <= _Clock[(int)version.ReplicaKey];
        }

        /// <summary>
        /// Returns the given knowledge of another replica with this knowledge's replica keys, so that
        /// this replica's versions can be checked against it.
        /// </summary>
        public SyncKnowledge MapRemoteKnowledgeToLocal(SyncKnowledge remoteKnowledge)
        {
            SyncKnowledge mapped = Clone();
            for (int i = 0; i < mapped._Clock.Count; i++)
                mapped._Clock[i] = 0;
            for (int i = 0; i < remoteKnowledge._Replicas.Count; i++)
            {
                uint key = mapped.GetReplicaKey(remoteKnowledge._Replicas[i]);
                mapped._Clock[(int)key] = remoteKnowledge._Clock[i];
            }
            return mapped;
        }

        /// <summary>
        /// Adds what the other knowledge knows to this one.
        /// </summary>
        public void Combine(SyncKnowledge otherKnowledge)
        {
            for (int i = 0; i < otherKnowledge._Replicas.Count; i++)
            {
                int key = (int)GetReplicaKey(otherKnowledge._Replicas[i]);
                if (otherKnowledge._Clock[i] > _Clock[key])
                    _Clock[key] = otherKnowledge._Clock[i];
            }
        }

        /// <summary>
        /// Returns the key of the replica in this knowledge, adding the replica when it is new.
        /// </summary>
        internal uint GetReplicaKey(SyncId replicaId)
        {
            int index = _Replicas.IndexOf(replicaId);
            if (index < 0)
            {
                _Replicas.Add(replicaId);
                _Clock.Add(0);
                index = _Replicas.Count - 1;
            }
            return (uint)index;
        }

        /// <summary>
        /// Returns the replica that has the given key here; null when the key is unknown.
        /// </summary>
        internal SyncId GetReplicaId(uint replicaKey)
        {
            return replicaKey < _Replicas.Count ? _Replicas[(int)replicaKey] : null;
        }

        /// <summary>
        /// Returns the version keyed in another knowledge as a version keyed in this one.
        /// </summary>
        internal SyncVersion MapVersion(SyncKnowledge from, SyncVersion version)
        {
            SyncId replica = from.GetReplicaId(version.ReplicaKey);
            if (replica == null || version.TickCount == 0)
                return version;
            return new SyncVersion(GetReplicaKey(replica), version.TickCount);
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < _Replicas.Count; i++)
                sb.AppendFormat("{0}{1}:{2}", i == 0 ? "" : " ", i, _Clock[i]);
            return sb.ToString();
        }
    }

    /// <summary>
    /// The versions of the items whose tombstones a replica has removed; a new one has forgotten nothing.
    /// </summary>
    [Serializable]
    public class ForgottenKnowledge : SyncKnowledge
    {
        public ForgottenKnowledge(SyncIdFormatGroup idFormats, SyncKnowledge knowledge)
            : base(idFormats, knowledge.ReplicaId, 0)
        {
        }
    }
}
