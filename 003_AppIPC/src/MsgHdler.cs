/*
 * Converts between IPC_Message trees and XML text. FrameRequestMsg walks a message with its
 * ReadStart/Read/ReadEnd cursor and writes one element per node, closing tags from the difference
 * between successive depths; it then appends a Port argument inside the root. ParseResponseMsg
 * streams the XML with XmlReader and rebuilds the tree through AddNodeAsChild, AddNodeAsSibling
 * and ExitToPrevLevel, driven by the same kind of depth difference. Both paths copy the header
 * elements into message fields. ParseResponseMsg cleans and returns the same message object on
 * every call, so a result kept across calls is overwritten.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;

namespace App_IPC
{
    /// <summary>
    /// This class defines the methods to perform the XML parsing 
    /// operation on the message received from ThreadClient and to
    /// frame XML request messages.
    /// </summary>
    public class MsgHdler
    {
        /// <summary>
        /// The one response message that every ParseResponseMsg call refills and returns.
        /// </summary>
        private IPC_Message ipc_respMsg;

        public MsgHdler()
        {
            ipc_respMsg = new IPC_Message();
        }

        /// <summary>
        /// This function forms an XML request message based on the input parameters provided 
        /// by the client application
        /// @param ipc_msg: message handle of Socket Communication Unit Format (SCUF)
        /// @return: returns a frames XML command in the form of string
        /// </summary>
        public string FrameRequestMsg(IPC_Message ipc_msg, int port)
        {
            StringBuilder text = new StringBuilder(50);
            XmlWriterSettings strSetting = new XmlWriterSettings();
            // Without the declaration, the output starts directly with the root element.
            strSetting.OmitXmlDeclaration = true;
            XmlWriter xmlWriter = XmlWriter.Create(text, strSetting);
            // A preDepth of -1 means no element is open yet, so the root at depth 0 gives noTags =
            // 1 and closes nothing.
            short preDepth = -1;
            short currDepth = 0;
            int noTags = 0;

            // ReadStart resets the cursor only when no read or write is already in progress.
            ipc_msg.ReadStart();
            while (ipc_msg.Read())
            {
                // Read also stops on LEVEL_END steps, which name no node, so only LEVEL_START
                // positions produce elements.
                if (IPC_Message.LEVEL.LEVEL_START == ipc_msg.level)
                {
                    currDepth = ipc_msg.GetDepth();
                    // Going one level deeper gives 1, and nothing is closed. A sibling at the same
                    // depth gives 0, which closes one element. Going from depth 3 back to depth 1
                    // gives -2, and the loop below closes three elements: the depth-3 node, its
                    // depth-2 parent and the earlier depth-1 sibling.
                    noTags = currDepth - preDepth;
                    preDepth = currDepth;

                    while (0 >= noTags)
                    {
                        noTags++;
                        xmlWriter.WriteEndElement();
                    }

                    // Header values are copied into the message while it is framed.
                    // Convert.ToInt32 throws FormatException for a non-numeric AppID or ReqID, and
                    // returns 0 for null.
                    setNodeValue(ipc_msg, ipc_msg.GetName(), ipc_msg.GetValue());
                    xmlWriter.WriteStartElement(ipc_msg.GetName());
                    xmlWriter.WriteString(ipc_msg.GetValue());
                }
            }

            // This closes everything down to depth 1, leaving only the root open so the Port
            // argument can be placed inside it.
            while (1 <= preDepth)
            {
                preDepth--;
                xmlWriter.WriteEndElement();
            }

            // For example, port 2005 writes an Argument element containing a Port element with the
            // text 2005, just before the root is closed. A port of -1 adds no argument.
            if (0 == preDepth)
            {
                if (-1 != port)
                {
                    xmlWriter.WriteStartElement(IPC_Constants.XML_ARGUMENT);
                    xmlWriter.WriteStartElement(IPC_Constants.XML_PORT);
                    xmlWriter.WriteString(Convert.ToString(port));
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                }

                xmlWriter.WriteEndElement();
                preDepth--;
            }

            // Clears the mode flag so later ReadStart or WriteStart calls succeed.
            ipc_msg.ReadEnd();

            // Flushing and closing moves the buffered output into the StringBuilder before it is
            // read.
            xmlWriter.Flush();
            xmlWriter.Close();

            return text.ToString();
        }

        /// <summary>
        /// On the framing side, only the five header names are matched; all other nodes leave the
        /// message fields as they are.
        /// </summary>
        private void setNodeValue(IPC_Message ipc_msg, string node, string value)
        {
            if (IPC_Constants.XML_ASF_VER == node)
            {
                ipc_msg.SetASFVersion(value);
            }
            else if (IPC_Constants.XML_APP_ID == node)
            {
                ipc_msg.SetAppID(Convert.ToInt32(value));
            }
            else if (IPC_Constants.XML_REQ_ID == node)
            {
                ipc_msg.SetRequestID(Convert.ToInt32(value));
            }
            else if (IPC_Constants.XML_CLASS_NAME == node)
            {
                ipc_msg.SetClassName(value);
            }
            else if (IPC_Constants.XML_METHOD_NAME == node)
            {
                ipc_msg.SetMethodName(value);
            }
        }

        /// <summary>
        /// This function parses the responce and frames the response message in SCUF. 
        /// @param respMsg: string containing the tagged responce message
        /// </summary>
        public IPC_Message ParseResponseMsg(string respMsg)
        {
            XmlReader xmlReader = XmlReader.Create(new StringReader(respMsg));
            // The name of an element whose text has not yet been seen; an empty string means
            // nothing is pending.
            string node = "";
            // nodeDepth is the depth of the node added to the tree most recently; changedDepth is
            // the depth of the pending element.
            int nodeDepth = 0;
            int changedDepth = 0;

            // Clean empties the tree and resets the key stack, so the first node added becomes a
            // new root.
            ipc_respMsg.Clean();
            ipc_respMsg.WriteStart();

            while (xmlReader.Read())
            {
                switch (xmlReader.NodeType)
                {
                    case XmlNodeType.Element:
                        // A new element arriving while another is pending means the pending one
                        // had no text, so it is added with a null value first.
                        if (0 < node.Length)
                        {
                            // For example, in Root>ReqID=7, Argument>Port=5: Root is pending at
                            // depth 0 when ReqID arrives, so it is added with difference 0 and
                            // becomes the root. The text 7 adds ReqID with difference 1, as a
                            // child. Argument is added with 1-1 = 0, as a sibling, and Port with
                            // 2-1 = 1, as a child.
                            setNodeValue(node, null, changedDepth - nodeDepth);
                            nodeDepth = changedDepth;
                        }
                        node = xmlReader.Name;
                        changedDepth = xmlReader.Depth;
                        break;
                    case XmlNodeType.Text:
                        // Clearing node afterwards stops the element from being added a second
                        // time. End tags and other node types are ignored, because the next
                        // element's depth already gives the structure.
                        setNodeValue(node, xmlReader.Value, changedDepth - nodeDepth);
                        nodeDepth = changedDepth;
                        node = "";
                        break;
                }
            }

            ipc_respMsg.WriteEnd();
            xmlReader.Close();

            return ipc_respMsg;
        }

        /// <summary>
        /// On the response side, the header fields are copied and every node is added to the tree,
        /// whatever its name.
        /// </summary>
        private void setNodeValue(string node, string value, int changedDepth)
        {
            if (IPC_Constants.XML_ASF_VER == node)
            {
                ipc_respMsg.SetASFVersion(value);
            }
            else if (IPC_Constants.XML_APP_ID == node)
            {
                ipc_respMsg.SetAppID(Convert.ToInt32(value));
            }
            else if (IPC_Constants.XML_REQ_ID == node)
            {
                ipc_respMsg.SetRequestID(Convert.ToInt32(value));
            }
            else if (IPC_Constants.XML_CLASS_NAME == node)
            {
                ipc_respMsg.SetClassName(value);
            }
            else if (IPC_Constants.XML_METHOD_NAME == node)
            {
                ipc_respMsg.SetMethodName(value);
            }

            addNodeValuePair(node, value, changedDepth);
        }
        private void addNodeValuePair(string node, string value, int changedDepth)
        {
            // With a difference of -2, the method leaves two levels and then adds a sibling. For
            // example, after a node at depth 3, the next element at depth 1 becomes a sibling of
            // the depth-1 node.
            int noTimes = changedDepth;

            while (0 > noTimes )
            {
                ipc_respMsg.ExitToPrevLevel();
                noTimes++;
            }

            // Any positive difference adds the node as a child, one level down.
            if (0 >= changedDepth)
            {
                ipc_respMsg.AddNodeAsSibling(node, value);
            }
            else
            {
                ipc_respMsg.AddNodeAsChild(node, value);
            }
        }
    }
}
