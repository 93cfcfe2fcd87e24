/*
 * Conn_Mgr
 * 
 * Connection Manager for the Proxy.
 */

using System;
using System.Net.Sockets;
using System.IO;
using System.Text;

namespace App_IPC
{
	/*
	 * With the help of this class, the Proxy will establish the connection with another agent
	 * to which it needs to request the response for its requests. Also, it will handle disconnection.
	 */
	public class Conn_Mgr : RespDispatcher
	{
		private TcpClient client;
		private Stream s;
		private StreamWriter sw;
		private StreamReader sr;
				
		public Conn_Mgr()
		{
			client = null;
			s = null;
			sw = null;
			sr = null;
		}

		/// <summary>
		/// Finalizer closes writer and reader before the shared stream and client, and skips fields
		/// already nulled by Close or a dropped link.
		/// </summary>
		~Conn_Mgr()
		{
			if(null != sw)
			{
				sw.Close();
			}
			if(null != sr)
			{
				sr.Close();
			}
			if(null != s)
			{
				s.Close();
			}
			if(null != client)
			{
				client.Close();
			}
			
		}

		public bool Connect(IPC_Message ipc_msg)		
		{
			bool ret = false;
			int req_port;
			String ip = IPC_Constants.LOCAL_IP;
			int port = IPC_Constants.REQUEST_PORT;

			try
			{
				//Start the receiver
				req_port = RespReceiver.InitReceiver();
                // A receiver that returns -1 is turned into a SocketException, so the caller gets
                // the same "SERVICE NOT CONNECTED" response as a failed TCP connect.
                if(-1 == req_port)
                {
					throw new SocketException();
                }

				//After the receiver is successfully started
				//Start the Dispatcher.
				RespDispatcher.InitDispatcher();
				
				//Create client.
				client = new TcpClient(ip, port);
				
				s = client.GetStream();
				sw = new StreamWriter(s);
				sr = new StreamReader(s);
				
				ret = true;

				// Runs after ret is set, so a send failure here still leaves Connect returning
				// true; req_port carries the receiver's port in the framed request.
				SendReqASync(ipc_msg, req_port);
			}
			catch(Exception exc)
			{
				/*
				 * ArgumentNullException : ip or port are null
				 * ArgumentOutOfRangeException : port value is <0 or >65535
				 * SocketException : When there is an error in creation of the socket
				 * 						or while accessing it.
				 * InvalidOperationException : When stream is closed.
				 * ObjectDisposedException : When stream is closed.
				 * ArgumentException : When cannot write to the stream.
				 */
				if(exc is ArgumentNullException)
				{
					//don't care about this
				}
				else if(exc is ArgumentOutOfRangeException)
				{
					//here the port is hard-coded. so this might not arise at all
				}
                else if((exc is SocketException) ||
						(exc is InvalidOperationException) ||
						(exc is ObjectDisposedException) ||
						(exc is ArgumentException))
				{
					//Create a new Message
					IPC_Message ipc_err_msg = new IPC_Message();
					ipc_err_msg.Clean();
							
					//Construct the message				
					ipc_err_msg.SetASFVersion(ipc_msg.GetASFVersion());
					ipc_err_msg.SetAppID(ipc_msg.GetAppID());
					ipc_err_msg.SetRequestID(ipc_msg.GetRequestID());
					ipc_err_msg.SetClassName(ipc_msg.GetClassName());
					ipc_err_msg.SetMethodName(ipc_msg.GetMethodName());
					ipc_err_msg.WriteStart();
					ipc_err_msg.AddNodeAsSibling(IPC_Constants.XML_ROOT);
					ipc_err_msg.AddNodeAsChild(IPC_Constants.XML_ASF_VER, ipc_msg.GetASFVersion());
					ipc_err_msg.AddNodeAsSibling(IPC_Constants.XML_APP_ID, ipc_msg.GetAppID().ToString());
					ipc_err_msg.AddNodeAsSibling(IPC_Constants.XML_REQ_ID, ipc_msg.GetRequestID().ToString());
					ipc_err_msg.AddNodeAsSibling(IPC_Constants.XML_CLASS_NAME, ipc_msg.GetClassName());
					ipc_err_msg.AddNodeAsSibling(IPC_Constants.XML_METHOD_NAME, ipc_msg.GetMethodName());
					ipc_err_msg.AddNodeAsSibling(IPC_Constants.XML_ERROR, "SERVICE NOT CONNECTED");
					ipc_err_msg.ExitToPrevLevel();

					ipc_err_msg.WriteEnd();
					
					//Notify the Proxy
					RespDispatcher.OnResponse(ipc_err_msg);
				}
			}
			
			return ret;
		}
		
		public void Disconnect(IPC_Message ipc_msg)
		{
			SendReqASync(ipc_msg);
		}
		
		/// <summary>
		/// Skips any field left null by a dropped link or a failed Connect, then shuts down the
		/// receiver and dispatcher.
		/// </summary>
		public void Close()
		{
			//Free Disposables
			if(null != sw)
			{
				sw.Close(); 
			}
			sw = null;
			
			if(null != sr)
			{
				sr.Close(); 
			}
			sr = null;
			
			if(null != s)
			{
				s.Close(); 
			}
			s = null;
			
			if(null != client)
			{
				client.Close(); 
			}
			client = null;

			//Deinit the Receiver
			RespReceiver.DeinitReceiver();

			//Deinit the Dispatcher
			RespDispatcher.DeinitDispatcher();
		}

		public bool SendReqASync(IPC_Message ipc_msg)
		{
			return SendReqASync(ipc_msg, -1);
		}
	
		// The caller of this function must construct the correct Message.
		// i.e. it should not only put the right message, but also should
		// ensure the right sequence of the message. Intended use is to
		// interface with the framework to conform to the protocol.
		public bool SendReqASync(IPC_Message ipc_msg, int port)
		{
			bool ret = false;
			String xml_req_msg = null;
			ReqDataList req_list = null;
			
			try
			{
				/*
				 * Frame the proper message:
				 * Message = Length + "-" + xml_msg
				 */
				MsgHdler msg_handler = new MsgHdler();
				
				req_list = new ReqDataList(); 
				//Construct the Request, along with the length
				xml_req_msg = msg_handler.FrameRequestMsg(ipc_msg, port);
				// Header is XML_HEADER_PART, the UTF-8 byte count of the framed XML,
				// XML_HEADER_END, then the XML; a 3-byte "<a>" body gives a length of 3, so the
				// count must stay in bytes, not chars.
				xml_req_msg = IPC_Constants.XML_HEADER_PART + ((Convert.ToString(Encoding.UTF8.GetBytes(xml_req_msg).Length)) +
							  IPC_Constants.XML_HEADER_END + xml_req_msg);
				
				// AutoFlush makes later sw.Write calls reach the socket at once; the bytes of this
				// request go straight to s.
				sw.AutoFlush = true;

				// for debugging
				byte[] byteString = Encoding.UTF8.GetBytes(xml_req_msg);
		        // Appends every framed request to a file in the working directory; a failure here
		        // throws IOException before the request is sent.
		        StreamWriter log = File.AppendText("App_IPC_log.txt");       
		        log.Write("Req : ");     
		        log.WriteLine(xml_req_msg);
		        log.WriteLine("");     
		        // Close and clean up the StreamWriter
		        log.Close();       

				s.Write(byteString, 0, byteString.Length);

				//Queue the Request
				req_list.Add(ipc_msg.GetRequestID(), ipc_msg);
			}
			catch(Exception exc)
			{
				/*
				 * ObjectDisposedException : When stream is closed
				 * NotSupportedException : When stream is not writable
				 * IOException : 
				 * 		Any I/0 error. Eg. Disk Full, Connection broken.
				 * 		Also, when the stream that is writing is closed.
				 */
				if(exc is ObjectDisposedException)
				{
					//don't care
				}
				else if(exc is NotSupportedException)
				{
					//don't care. It just means that this process is
					//not allowed to write to that Stream
				}
				else if(exc is IOException)
				{
					//The following situations may account for IO Exceptions, in which
					//case we try to handle by sending a failure so that the app/script
					//gets a response that they can handle.
					//1. Disk Full
					//2. Connection dropped.
					if(!client.Connected)
					{
						//Connection Dropped.						
						sw.Close(); 
						sw = null;
						
						sr.Close(); 
						sr = null;
						
						s.Close(); 
						s = null;
						
						//Create a IPC_Message to Duplicate the Error Response
						IPC_Message ipc_err_msg = new IPC_Message();
						ipc_err_msg.Clean();
						// The reconnect message uses fixed version, class and method values
						// instead of those of the failed request; only the app and request IDs are
						// copied.
						ipc_err_msg.SetASFVersion("0.1");
						ipc_err_msg.SetAppID(ipc_msg.GetAppID());
						int req_id = ipc_msg.GetRequestID();
						ipc_err_msg.SetRequestID(req_id);
						ipc_err_msg.SetClassName("FSConnector");
						ipc_err_msg.SetMethodName("connect");
						ipc_err_msg.WriteStart();
						ipc_err_msg.AddNodeAsSibling(IPC_Constants.XML_ROOT);
						ipc_err_msg.AddNodeAsChild(IPC_Constants.XML_ASF_VER, "0.1");
						ipc_err_msg.AddNodeAsSibling(IPC_Constants.XML_APP_ID, ipc_msg.GetAppID().ToString());
						ipc_err_msg.AddNodeAsSibling(IPC_Constants.XML_REQ_ID, req_id.ToString());
						ipc_err_msg.AddNodeAsSibling(IPC_Constants.XML_CLASS_NAME, "FSConnector");
						ipc_err_msg.AddNodeAsSibling(IPC_Constants.XML_METHOD_NAME, "connect");
						ipc_err_msg.ExitToPrevLevel();

						ipc_err_msg.WriteEnd();

						// Connect builds new streams and sends this connect message before the
						// original request is rewritten, so the service sees the connect step
						// first.
						if(Connect(ipc_err_msg))
						{
							// Writes the already framed request text through the new writer; the
							// request is not queued again on this path.
							sw.Write(xml_req_msg);
						}
					}
				}
			}
			finally
			{
				// Assigned in finally, so every path returns true, including the swallowed
				// exceptions; callers cannot learn from the result whether the request went out.
				ret = true;
			}

			return ret;		
		}
	}
}
