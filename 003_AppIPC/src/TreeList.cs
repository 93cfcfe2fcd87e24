using System;
using System.Collections;
using System.Collections.Generic;

namespace App_IPC
{
    /// <summary>
    /// This class defines the Generic Tree ADT with its memebers and associated 
    /// methods
    /// </summary>
    struct TreeNode
    {
        /// <summary>
        /// Links are keys, not references, and 0 means none, because keys start at 1. Child points
        /// to the first child only, and later children follow along its Sibling chain.
        /// </summary>
        public uint Key;
        public string Name;
        public string Value;
        public uint Child;
        public uint Sibling;
        public uint Parent;

        /// <summary>
        /// Creates a tree node without a value.
        /// @param key: unique number associated with each node in tree ADT
        /// @param name: XML element 
        /// @param parent: stores the key of the parent node in tree ADT
        /// </summary
        /// 
        public TreeNode(uint key, string name, uint parent)
        {
            this.Key = key;
            this.Name = name;
            this.Value = null;
            this.Child = 0;
            this.Sibling = 0;
            this.Parent = parent;
        }

        /// <summary>
        /// Creates a tree node with a value.
        /// @param key: unique number associated with each node in tree ADT
        /// @param name: XML element 
        /// @param parent: stores the key of the parent node in tree ADT
        /// @param value: value for the current element 
        /// </summary
        public TreeNode(uint key, string name, string value, uint parent)
        {
            this.Key = key;
            this.Name = name;
            this.Value = value;
            this.Child = 0;
            this.Sibling = 0;
            this.Parent = parent;
        }            
    }

    /// <summary>
    /// Nodes are stored in a SortedList keyed by their own key. Keys are issued in increasing order
    /// from LastKey and are not reused until Clean.
    /// </summary>
    public class TreeList
    {
        /// <summary>
        /// Keys are boxed uint. Looking one up with another numeric type makes the default comparer
        /// throw.
        /// </summary>
        private SortedList treeList;
        private uint LastKey;

        public TreeList()
        {
            this.treeList = new SortedList();
            this.LastKey = 0;
        }

        /// <summary>
        /// This function adds the root element of the tree ADT with default value as null. 
        /// @param name: The name of the root element 
        /// </summary
        public uint AddRoot(string name)
        {
            return AddRoot(name, null);
        }

        /// <summary>
        /// This function adds the root element of the tree ADT with a value. 
        /// @param name: The name of the root element
        /// @param value: The value associated with the root element
        /// </summary
        public uint AddRoot(string name, string value)
        {
            // The root is always key 1. Once any key has been issued, another root throws
            // TREE_ROOT_ALREADY_PRESENT.
            if (1 <= LastKey)
            {
                throw new Exception(IPC_Constants.TREE_ROOT_ALREADY_PRESENT);
            }

            LastKey++;
            TreeNode node = new TreeNode(LastKey, name, value, 0);
            treeList.Add(LastKey, node);
            return LastKey;            
        }

        /// <summary>
        /// This function adds the child element of the tree ADT with default value as null. 
        /// @param parentKey: The parent key to the parent element to which new element is going to 
        /// be added as child.
        /// @param name: The name of the root element
        /// </summary
        public uint AddChild(uint parentKey, string name)
        {
            return AddChild(parentKey, name, null);
        }

        /// <summary>
        /// This function adds the child element of the tree ADT with value. 
        /// @param parentKey: The parent key to the parent element to which new element is going to 
        /// be added as child.
        /// @param name: The name of the root element
        /// @param value: The value associated with the root element
        /// </summary
        public uint AddChild(uint parentKey, string name, string value)
        {
            if (false == treeList.Contains(parentKey))
            {
                throw new Exception(IPC_Constants.TREE_KEY_NOT_VALID);
            }

            // TreeNode is a struct, so this is a copy. Changes to it reach the list only by
            // removing the entry and re-adding it.
            TreeNode parentTreeNode = (TreeNode)treeList.GetByIndex(treeList.IndexOfKey(parentKey));
            LastKey++;
            TreeNode tempTreeNode = new TreeNode(LastKey, name, value, parentTreeNode.Key);

            // The first child is linked from the parent. Later children go to the end of the chain
            // after a walk over the existing siblings. With children 2 and 3, new node 4 is linked
            // from node 3.
            if (0 == parentTreeNode.Child)
            {
                // Remove then Add writes the changed copy back under the same key. SortedList.Add
                // would throw on a key that is still present.
                treeList.Remove(parentKey);
                parentTreeNode.Child = LastKey;
                treeList.Add(parentKey, parentTreeNode);
            }
            else
            {
                TreeNode lastChildTreeNode = (TreeNode)treeList.GetByIndex(treeList.IndexOfKey(parentTreeNode.Child));
                while (0 != lastChildTreeNode.Sibling)
                {
                    lastChildTreeNode = (TreeNode)treeList.GetByIndex(treeList.IndexOfKey(lastChildTreeNode.Sibling));
                }
                treeList.Remove(lastChildTreeNode.Key);
                lastChildTreeNode.Sibling = LastKey;
                treeList.Add(lastChildTreeNode.Key, lastChildTreeNode);
            }
            // The new node is stored only after the links, under the key just issued.
            treeList.Add(LastKey, tempTreeNode);
            return LastKey;
        }

        /// <summary>
        /// This function adds the sibling element of the tree ADT with default value as null 
        /// at the end of the sibling element list.
        /// @param siblingKey: The sibling key to the last element in the sibling list
        /// @param name: The name of the root element
        /// </summary
        public uint AddSibling(uint siblingKey, string name)
        {
            return AddSibling(siblingKey, name, null);
        }

        /// <summary>
        /// This function adds the sibling element of the tree ADT with value at the end of the 
        /// sibling list. 
        /// @param siblingKey: The sibling key to an element in the sibling list
        /// @param name: The name of the new element
        /// @param value: The value associated with the new element
        /// </summary
        public uint AddSibling(uint siblingKey, string name, string value)
        {
            if (false == treeList.Contains(siblingKey))
            {
                throw new Exception(IPC_Constants.TREE_KEY_NOT_VALID);
            }

            // The new node shares this node's parent and goes at the end of the chain, whatever
            // position siblingKey holds. Called on the root, it gives a second node with parent 0.
            TreeNode siblingTreeNode = (TreeNode)treeList.GetByIndex(treeList.IndexOfKey(siblingKey));
            LastKey++;
            TreeNode tempTreeNode = new TreeNode(LastKey, name, value, siblingTreeNode.Parent);

            while (0 != siblingTreeNode.Sibling)
            {
                siblingTreeNode = (TreeNode)treeList.GetByIndex(treeList.IndexOfKey(siblingTreeNode.Sibling));
            }

            // The modified copy is written back with the same remove-then-add step as in AddChild.
            treeList.Remove(siblingTreeNode.Key);
            siblingTreeNode.Sibling = LastKey;
            treeList.Add(siblingTreeNode.Key, siblingTreeNode);
            
            treeList.Add(LastKey, tempTreeNode);
            return LastKey;
        }

        public uint GetRootKey()
        {
            // The root is key 1, because AddRoot runs only while LastKey is 0. An empty tree
            // throws TREE_EMPTY.
            if (0 == treeList.Count)
            {
                throw new Exception(IPC_Constants.TREE_EMPTY);
            }
            return 1;
        }

        public uint GetChildKey(uint key)
        {
            // A return of 0 means no child or no sibling. An unknown key throws TREE_KEY_NOT_VALID
            // in every getter.
            if (false == treeList.Contains(key))
            {
                throw new Exception(IPC_Constants.TREE_KEY_NOT_VALID);
            }
            return ((TreeNode)treeList.GetByIndex(treeList.IndexOfKey(key))).Child;            
        }

        public uint GetSiblingKey(uint key)
        {
            if (false == treeList.Contains(key))
            {
                throw new Exception(IPC_Constants.TREE_KEY_NOT_VALID);                
            }
            return ((TreeNode)treeList.GetByIndex(treeList.IndexOfKey(key))).Sibling;            
        }

        public string GetName(uint key)
        {
            if (false == treeList.Contains(key))
            {
                throw new Exception(IPC_Constants.TREE_KEY_NOT_VALID);
            }
            return ((TreeNode)treeList.GetByIndex(treeList.IndexOfKey(key))).Name;
        }

        public string GetValue(uint key)
        {
            if (false == treeList.Contains(key))
            {
                throw new Exception(IPC_Constants.TREE_KEY_NOT_VALID);
            }
            return ((TreeNode)treeList.GetByIndex(treeList.IndexOfKey(key))).Value;
        }

        public void Clean()
        {
            treeList.Clear();
            // Resetting LastKey lets the next AddRoot get key 1 again.
            LastKey = 0;
        }
    }
}
