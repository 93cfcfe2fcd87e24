using System;

namespace App_IPC
{
    /// <summary>
    /// This class defines to data strucuture to store socket communication unit
    /// which includes the Application ID, Request ID, class name, method name
    /// and the arguments of that method.
    /// </summary>
    public class IPC_Message
    {
        /// <summary>
        /// LEVEL_START means the read cursor has just entered an element. LEVEL_END means the
        /// element's children, if any, are done, and the next Read moves to its sibling or back up.
        /// </summary>
        public enum LEVEL
        {
            LEVEL_START,
            LEVEL_END
        }

        private int AppID;
        private int RequestID;
        private string ASFVersion;
        private string ClassName;
        private string MethodName;

        /// <summary>
        /// LastNodeKey and KeyCount form the write-path stack of tree keys. NodeKey and Count form
        /// the read-path stack. Each holds 20 entries, and -1 marks an empty stack.
        /// </summary>
        private TreeList XMLNodeList;
        private uint[] LastNodeKey;
        private short KeyCount;

        private uint[] NodeKey;
        private short Count;
        /// <summary>
        /// A single flag guards both kinds of pass, so a Read pass cannot start while a Write pass
        /// is open, and the reverse.
        /// </summary>
        private bool mode;

        public LEVEL level;

        #region PUBLIC_FUNCTION_SECTION
        public IPC_Message()
        {
            AppID = -1;
            RequestID = -1;
            ASFVersion = null;
            ClassName = null;
            MethodName = null;

            XMLNodeList = new TreeList();
            LastNodeKey = new uint[20];
            KeyCount = -1;

            NodeKey = new uint[20];
            Count = -1;

            mode = false;
        }

        public int GetAppID()
        {
            return AppID;
        }

        public void SetAppID(int appId)
        {
            AppID = appId;
        }

        public int GetRequestID()
        {
            return RequestID;
        }

        public void SetRequestID(int requestId)
        {
            RequestID = requestId;
        }

        public string GetASFVersion()
        {
            return ASFVersion;
        }

        public void SetASFVersion(string AsfVersion)
        {
            ASFVersion = AsfVersion;
        }

        public string GetClassName()
        {
            return ClassName;
        }

        public void SetClassName(string className)
        {
            ClassName = className;
        }

        public string GetMethodName()
        {
            return MethodName;
        }

        public void SetMethodName(string methodName)
        {
            MethodName = methodName;
        }

        /// <summary>
        /// This function adds nodes to the message in the form of XML elements.
        /// This function adds the element as the child of the currently active element.
        /// @param name: XML element 
        /// </summary
        public void AddNodeAsChild(string name)
        {
            AddNodeAsChild(name, null);
        }

        /// <summary>
        /// This function adds nodes to the message in the form of XML elements with some values.
        /// This function adds the element as the child of the currently active element.
        /// @param name: XML element
        /// @param value: value for the current element 
        /// </summary
        public void AddNodeAsChild(string name, string value)
        {
            // Index 19 is the last slot of the 20-entry stack. A root must already exist, added
            // through AddNodeAsSibling, because with KeyCount at -1 the index below is out of
            // range.
            if (19 <= KeyCount)
            {
                throw new Exception(IPC_Constants.TREE_MAX_LEVEL_MSG);
            }

            uint key = XMLNodeList.AddChild(LastNodeKey[KeyCount], name, value);

            // The new child becomes the current element. The next sibling add attaches beside it,
            // and ExitToPrevLevel returns to its parent.
            KeyCount++;
            LastNodeKey[KeyCount] = key;
        }

        /// <summary>
        /// This function adds nodes to the message in the form of XML elements.
        /// This function adds the element as the sibling of the currently active element.
        /// @param name: XML element 
        /// </summary
        public void AddNodeAsSibling(string name)
        {
            AddNodeAsSibling(name, null);
        }

        /// <summary>
        /// This function adds nodes to the message in the form of XML elements.
        /// This function adds the element as the sibling of the currently active element.
        /// @param name: XML element
        /// @param value: value for the current element 
        /// </summary
        public void AddNodeAsSibling(string name, string value)
        {
            // On an empty stack the node becomes the root. Because TreeList allows one root,
            // reaching here again after ExitToPrevLevel has left the root throws
            // TREE_ROOT_ALREADY_PRESENT.
            if (-1 == KeyCount)
            {
                KeyCount++;
                LastNodeKey[KeyCount] = XMLNodeList.AddRoot(name, value);
            }
            else
            {
                // The current slot is replaced by the new sibling, so the depth stays the same.
                LastNodeKey[KeyCount] = XMLNodeList.AddSibling(LastNodeKey[KeyCount], name, value);
            }
        }

        public bool WriteStart()
        {
            if (false == mode)
            {
                mode = true;
                return true;
            }

            return false;
        }

        public void WriteEnd()
        {
            mode = false;
        }

        public bool ReadStart()
        {
            if (false == mode)
            {
                mode = true;
                // Resetting Count makes the next Read start again at the root.
                Count = -1;
                return true;
            }

            return false;
        }

        public void ReadEnd()
        {
            mode = false;
        }

        /// <summary>
        /// Read walks the tree depth first and reports each element at LEVEL_START, then again at
        /// LEVEL_END after its children. For Root with children A and B, the order is Root S, A S,
        /// A E, B S, B E, Root E, then false.
        /// </summary>
        public bool Read()
        {
            bool bFound = false;
            uint childKey;

            if (-1 == Count)
            {
                Count++;
                // GetRootKey throws TREE_EMPTY when nothing has been added.
                NodeKey[Count] = XMLNodeList.GetRootKey();
                level = LEVEL.LEVEL_START;
                bFound = true;
            }
            else
            {
                childKey = 0;
                switch (level)
                {
                    case LEVEL.LEVEL_START:
                        childKey = XMLNodeList.GetChildKey(NodeKey[Count]);
                        if (0 != childKey)
                        {
                            // This is the same 20-level bound as the write stack.
                            if (19 <= Count)
                            {
                                throw new Exception(IPC_Constants.TREE_MAX_LEVEL_MSG);
                            }

                            Count++;
                            NodeKey[Count] = childKey;
                            bFound = true;
                        }
                        else
                        {
                            level = LEVEL.LEVEL_END;
                            bFound = true;
                        }
                        break;
                    case LEVEL.LEVEL_END:
                        // childKey is always 0 at this point, so only Count decides.
                        if ((0 == childKey) && (0 <= Count))
                        {
                            childKey = XMLNodeList.GetSiblingKey(NodeKey[Count]);
                            if (0 != childKey)
                            {
                                NodeKey[Count] = childKey;
                                level = LEVEL.LEVEL_START;
                                bFound = true;
                            }
                            else
                            {
                                // Popping leaves level at LEVEL_END, so this call reports the
                                // parent as ended.
                                Count--;
                                bFound = true;
                            }
                        }

                        // Climbing above the root ends the walk.
                        if (-1 == Count)
                        {
                            bFound = false;
                        }

                        break;
                }
            }

            return bFound;
        }

        /// <summary>
        /// Returns 0 for the root, and -1 before the first Read or after the walk ends.
        /// </summary>
        public short GetDepth()
        {
            return Count;
        }

        public string GetName()
        {
            // At LEVEL_END both GetName and GetValue return null, so callers test level first.
            if (level == LEVEL.LEVEL_START)
                return XMLNodeList.GetName(NodeKey[Count]);

            return null;
        }

        public string GetValue()
        {
            if (level == LEVEL.LEVEL_START)
                return XMLNodeList.GetValue(NodeKey[Count]);

            return null;
        }

        public void ExitToPrevLevel()
        {
            // After leaving the root, KeyCount is -1, and the next AddNodeAsSibling attempts a
            // second root.
            if (-1 == KeyCount)
            {
                throw new Exception(IPC_Constants.TREE_ZEROTH_LEVEL_MSG);
            }

            LastNodeKey[KeyCount] = 0;
            KeyCount--;
        }

        /// <summary>
        /// @brief This function clears all the Socket Msg Obj
        /// </summary
        public void Clean()
        {
            // IDs become 0 here, not the constructor's -1. The mode flag is not reset, so an open
            // Write or Read pass stays open.
            AppID = 0;
            ASFVersion = null;
            ClassName = null;
            MethodName = null;

            RequestID = 0;

            XMLNodeList.Clean();
            KeyCount = -1;

            Count = -1;
        }
        #endregion
    }
}
