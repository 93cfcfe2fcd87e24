/*
 * Declares small data holders: a phone action with an id, progress counts, a phonebook group item
 * with a name and group id, a sync conflict's item with its chosen resolution, and a web sync
 * error reason.
 */
using System;

using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Microsoft.Synchronization;
using CalleVex.Sync;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// Phone Action 용 Argument
    /// </summary>
    public class PhoneActionArgs
    {
        public PhoneActionType actionType;
        public UInt32 iID;

        public PhoneActionArgs(PhoneActionType actionType, UInt32 iID)
        {
            this.actionType = actionType;
            this.iID = iID;
        }
    }

    public class ProgressEventArgs
    {
        public int iCurrent;
        public int iTotal;
        public int iSequence;
        /// <summary>
        /// Stores the three counts as given, with no check that they are non-negative or that
        /// iCurrent stays within iTotal.
        /// </summary>
        public ProgressEventArgs(int iCurrent, int iTotal, int iSequence)
        {
            this.iCurrent = iCurrent;
            this.iTotal = iTotal;
            this.iSequence = iSequence;
        }
    }

    public class PhoneBookGroupItem_Custom
    {
        /// <summary>
        /// Public field, unlike the two properties below, and has no default beyond null.
        /// </summary>
        public PhoneBookGroupItem GroupItem;
        public string OriginalName { get; set; }
        public string GroupId { get; set; }
    }

    public class ConflictData
    {
        /// <summary>
        /// Pairs a Microsoft.Synchronization item id with its resolution action; both remain
        /// settable after construction.
        /// </summary>
        public ConflictData(SyncId itemId, ConflictResolutionAction action)
        {
            ItemId = itemId;
            Action = action;
        }
        public SyncId ItemId { get; set; }
        public ConflictResolutionAction Action { get; set; }
    }

    /// <summary>
    /// Why a web provider's sync stopped; NONE until a network, server or other error is met.
    /// </summary>
    public enum Error_Reason
    {
        NONE,
        NETWORKERROR,
        SERVERERROR,
        OTHERERROR
    }
}
