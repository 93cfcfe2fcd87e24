/*
 * Keeps two independent history stacks of clip-editing records. StackHistory wraps a non-generic
 * last-in-first-out Stack of StackItem objects, each pairing an integer type code with a payload.
 * PrevStack and AfterStack each own a separate StackHistory and have one Add method per kind of
 * change; each method builds the matching record and pushes it under a fixed code. Both classes
 * use the same codes: 0 added clip, 1 deleted clip, 2 changed transition, 3 moved clip, 4 changed
 * clip, 5 changed music. A caller pops a payload together with its code and must cast the payload
 * by that code.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace CalleVex.Widget.VideoEditor.Pannels
{
    public class StackHistory
    {
        /// <summary>
        /// Holds only StackItem objects pushed by AddItem, so the last record added is the first
        /// one popped.
        /// </summary>
        Stack m_Stack = new Stack();

        public StackHistory()
        {
        }

        public int GetCount()
        {
            return m_Stack.Count;
        }

        /// <summary>
        /// The type code is neither checked nor mapped, and item may be null; both are wrapped in a
        /// fresh StackItem and pushed.
        /// </summary>
        public void AddItem(int nType, object item)
        {
            StackItem stackitem = new StackItem();
            stackitem.nType = nType;
            stackitem.item = item;
            m_Stack.Push(stackitem);
        }

        /// <summary>
        /// nCount gets the count before the pop, so 3 means two records remain afterwards. On an
        /// empty stack nType becomes -1 and null is returned. A null return alone does not mean the
        /// stack was empty, because a stored payload may itself be null.
        /// </summary>
        public object PopItem(ref int nType, ref int nCount)
        {
            StackItem hi = null;
            object lpRetItem = null;

            nCount = m_Stack.Count;
            if (nCount > 0)
            {
                // The cast cannot fail, since AddItem pushes only StackItem instances.
                hi = m_Stack.Pop() as StackItem;
                nType = hi.nType;
                lpRetItem = hi.item;
            }
            else
            {
                nType = -1;
            }

            return lpRetItem;
        }

        public void RemoveAll()
        {
            m_Stack.Clear();
        }


    }

    /// <summary>
    /// Pushes records into its own history; the type codes match AfterStack's, so one decoder can
    /// read records from either stack.
    /// </summary>
    public class PrevStack
    {
        PanStoryboard main;

        public PanStoryboard Main
        {
            get { return main; }
            set { main = value; }
        }

        StackHistory m_Stack = new StackHistory();

        public PrevStack()
        {
        }

        public int GetCount()
        {
            return m_Stack.GetCount();
        }

        /// <summary>
        /// Passes straight through to StackHistory.PopItem, so nCount is the count before the pop
        /// and nType is -1 when the stack was empty.
        /// </summary>
        public Object PopItem(ref int nType, ref int nCount)
        {
            object lpRetItem = null;

            lpRetItem = m_Stack.PopItem(ref nType, ref nCount);

            return lpRetItem;
        }

        /// <summary>
        /// Code 0 stores the clip object directly, unwrapped, so a popped code 0 payload is the
        /// clip itself.
        /// </summary>
        public void AddAddedClipInfoToStack(Object obClip)
        {
            m_Stack.AddItem(0, obClip);
        }

        /// <summary>
        /// Code 1 stores the clip together with the clip reference passed as obNextClip, both
        /// exactly as given.
        /// </summary>
        public void AddDeletedClipInfoToStack(Object obClip, Object obNextClip)
        {
            _HISTORY_ITEM_DELETEDCLIP_INFO lpDeletedInfo = new _HISTORY_ITEM_DELETEDCLIP_INFO();
            lpDeletedInfo.lpClip = obClip;
            lpDeletedInfo.lpNextClip = obNextClip;
            m_Stack.AddItem(1, lpDeletedInfo);
        }

        /// <summary>
        /// Code 3; codes do not follow method order (transition changes use 2).
        /// </summary>
        public void AddMovedClipInfoToStack(Object obClip, Object obNextClip)
        {
            _HISTORY_ITEM_MOVEDCLIP_INFO lpMovedInfo = new _HISTORY_ITEM_MOVEDCLIP_INFO();
            lpMovedInfo.lpClip = obClip;
            lpMovedInfo.lpNextClip = obNextClip;
            m_Stack.AddItem(3, lpMovedInfo);
        }

        /// <summary>
        /// Code 4 records the clip with the start and end times and the thumbnail passed in; the
        /// local named lpMovedInfo is a changed-clip record.
        /// </summary>
        public void AddChangedClipInfoToStack(Object obClip, Int64 lStartTime, Int64 lEndTime, object obThumbnail)
        {
            _HISTORY_ITEM_CHANGEDCLIP_INFO lpMovedInfo = new _HISTORY_ITEM_CHANGEDCLIP_INFO();
            lpMovedInfo.lpClip = obClip;
            lpMovedInfo.lStartTime = lStartTime;
            lpMovedInfo.lEndTime = lEndTime;
            lpMovedInfo.pThumbnail = obThumbnail;

            m_Stack.AddItem(4, lpMovedInfo);
        }

        /// <summary>
        /// Code 2 records the transition id, time and thumbnail given for the clip.
        /// </summary>
        public void AddChangedTransInfoToStack(Object obClip, int nID, int nTime, object obPreThumbnail)
        {
            _HISTORY_ITEM_CHANGEDTRANS_INFO lpMovedInfo = new _HISTORY_ITEM_CHANGEDTRANS_INFO();
            lpMovedInfo.lpClip = obClip;
            lpMovedInfo.nID = nID;
            lpMovedInfo.nTime = nTime;
            lpMovedInfo.obPreThumbnail = obPreThumbnail;
            m_Stack.AddItem(2, lpMovedInfo);
        }

        /// <summary>
        /// Code 5 carries no clip reference, only a length and a path.
        /// </summary>
        public void AddChangedMusicInfoToStack(Int64 lMusicLength, String strMusicPath)
        {
            _HISTORY_ITEM_CHANGEDMUSIC_INFO lpMovedInfo = new _HISTORY_ITEM_CHANGEDMUSIC_INFO();
            lpMovedInfo.lMusicLength = lMusicLength;
            lpMovedInfo.strMusicPath = strMusicPath;
            m_Stack.AddItem(5, lpMovedInfo);
        }
    }

    /// <summary>
    /// Same record building and codes as PrevStack over its own separate stack; unlike PrevStack it
    /// can also be emptied through RemoveAll.
    /// </summary>
    public class AfterStack
    {
        PanStoryboard main;

        public PanStoryboard Main
        {
            get { return main; }
            set { main = value; }
        }

        StackHistory m_Stack = new StackHistory();

        public AfterStack()
        {
        }

        public int GetCount()
        {
            return m_Stack.GetCount();
        }

        public Object PopItem(ref int nType, ref int nCount)
        {
            object lpRetItem = null;

            lpRetItem = m_Stack.PopItem(ref nType, ref nCount);

            return lpRetItem;
        }

        /// <summary>
        /// Drops every record at once; GetCount returns 0 afterwards.
        /// </summary>
        public void RemoveAll()
        {
             m_Stack.RemoveAll();
        }

        public void AddAddedClipInfoToStack( Object obClip)
        {
            m_Stack.AddItem(0, obClip);
        }

        public void AddDeletedClipInfoToStack( Object obClip, Object obNextClip)
        {
            _HISTORY_ITEM_DELETEDCLIP_INFO lpDeletedInfo = new _HISTORY_ITEM_DELETEDCLIP_INFO();
            lpDeletedInfo.lpClip = obClip;
            lpDeletedInfo.lpNextClip = obNextClip;
            m_Stack.AddItem(1, lpDeletedInfo);
        }

        public void AddMovedClipInfoToStack( Object obClip, Object obNextClip)
        {
            _HISTORY_ITEM_MOVEDCLIP_INFO lpMovedInfo = new _HISTORY_ITEM_MOVEDCLIP_INFO();
            lpMovedInfo.lpClip = obClip;
            lpMovedInfo.lpNextClip = obNextClip;

            m_Stack.AddItem(3, lpMovedInfo);
        }

        public void AddChangedClipInfoToStack( Object obClip, Int64 lStartTime, Int64 lEndTime,
            Object obThumbnail)
        {
            _HISTORY_ITEM_CHANGEDCLIP_INFO lpMovedInfo = new _HISTORY_ITEM_CHANGEDCLIP_INFO();
            lpMovedInfo.lpClip = obClip;
            lpMovedInfo.lStartTime = lStartTime;
            lpMovedInfo.lEndTime = lEndTime;
            lpMovedInfo.pThumbnail = obThumbnail;

            m_Stack.AddItem(4, lpMovedInfo);
        }

        public void AddChangedTransInfoToStack(Object obClip, int nID, int nTime, Object obPreThumbnail)
        {
            _HISTORY_ITEM_CHANGEDTRANS_INFO lpMovedInfo = new _HISTORY_ITEM_CHANGEDTRANS_INFO();
            lpMovedInfo.lpClip = obClip;
            lpMovedInfo.nID = nID;
            lpMovedInfo.nTime = nTime;
            lpMovedInfo.obPreThumbnail = obPreThumbnail;
            m_Stack.AddItem(2, lpMovedInfo);
        }

        public void AddChangedMusicInfoToStack(Int64 lMusicLength, String strMusicPath)
        {
            _HISTORY_ITEM_CHANGEDMUSIC_INFO lpMovedInfo = new _HISTORY_ITEM_CHANGEDMUSIC_INFO();
            lpMovedInfo.lMusicLength = lMusicLength;
            lpMovedInfo.strMusicPath = strMusicPath;
            m_Stack.AddItem(5, lpMovedInfo);
        }
    }

    /// <summary>
    /// Pairs a type code with its payload; the payload's class depends on the code.
    /// </summary>
    public class StackItem
    {
        public int nType;
        public object item;
    }

    /// <summary>
    /// Payload for code 1.
    /// </summary>
    public class _HISTORY_ITEM_DELETEDCLIP_INFO
    {
        public object lpClip;
        public object lpNextClip;
    }

    /// <summary>
    /// Payload for code 3; same shape as the deleted-clip record but told apart only by its code.
    /// </summary>
    public class _HISTORY_ITEM_MOVEDCLIP_INFO
    {
        public object lpClip;
        public object lpNextClip;
    }

    public class _HISTORY_ITEM_CHANGEDCLIP_INFO
    {
        public object lpClip;
        public Int64 lStartTime;          // Changed Time
        public  Int64 lEndTime;          // Changed Time
        public Object pThumbnail;       // First Thumbnail
    }

    public class _HISTORY_ITEM_CHANGEDTRANS_INFO
    {
        public object lpClip;
        public int nID;                 // Previous ID
        public int nTime;               // Previous Trans. Time
        public Object obPreThumbnail;    // Previous Thumbnail
    }

    public class _HISTORY_ITEM_CHANGEDMUSIC_INFO
    {
        public Int64 lMusicLength;
        public String strMusicPath;
    }

}
