/*
 * Drives a remote audio/video player over the App_IPC message channel. Each control or query
 * method builds an XML request for the AV player class, records it in a shared table under a fresh
 * request id, and hands it to the connection without waiting for an answer. Replies reach
 * ResponseCallBack through the response dispatcher. It walks the reply's nodes with a small state
 * machine, maps the error string to an ERROR value and raises the matching On...ResponseReceived
 * or OnDeviceChanged call. play, seek, setVolume and setMute store their argument in a Content
 * object, and the callback reads it back by request id; identity getters forward to the wrapped
 * Device.
 */
using System;
using App_IPC;
using System.Diagnostics;

namespace com.elrotor.pc.allshare.media
{

	/// <summary>
	/// The request methods return void, so their outcomes reach the caller only through the
	/// callbacks raised from ResponseCallBack; only getPlayerState and the device getters answer
	/// directly.
	/// </summary>
	class AVPlayerImpl : AVPlayer
	{
		/// <summary>
		/// Pending requests keyed by request id, each holding a ReqData whose cpObj carries the
		/// argument a reply needs. The field is static, so every AVPlayerImpl instance shares it,
		/// and the Synchronized wrapper serialises each single call on it. SortedList.Add throws on
		/// a duplicate key, so request ids must never repeat.
		/// </summary>
		private static System.Collections.SortedList AVPlayerReqList = System.Collections.SortedList.Synchronized(new System.Collections.SortedList());
		/// <summary>
		/// Last player state reported by a player-state-changed reply; it starts as UNKNOWN and
		/// changes only inside ResponseCallBack.
		/// </summary>
		private AVPlayerState AVPlayer_state;
		/// <summary>
		/// Parser positions for ResponseCallBack. HEADER waits for the error node and RESULT for
		/// the result node. The next four each wait for the single value node a reply carries, and
		/// UNKNOWN means parsing is done, so later nodes are ignored.
		/// </summary>
		private enum states
		{
			HEADER,
			RESULT,
			VOLUME,
			MUTE,
			PLAY_POSITION,
			PLAYER_STATE,
			UNKNOWN
		}




		/// <summary>
		/// Wrapped device: the identity getters forward to it, and its id is written into every
		/// request as the player device id.
		/// </summary>
		private Device device;
        /// <summary>
        /// Connection that every request built here is sent through.
        /// </summary>
        private App_IPC.Conn_Mgr conn_mgr;

		/// <summary>
		/// Registers this instance with the dispatcher before any request can be sent, so replies
		/// to its requests have a listener.
		/// </summary>
		public AVPlayerImpl(Device device, App_IPC.Conn_Mgr conn_mgr)
		{
			// Removing the same handler before adding it keeps this instance registered at most
			// once. Every registered instance is handed every dispatched reply, so
			// ResponseCallBack has to filter by class name.
			RespDispatcher.Response -= new RespDispatcher.RespEventListener(ResponseCallBack);
			RespDispatcher.Response += new RespDispatcher.RespEventListener(ResponseCallBack);
			this.device = device;
			this.conn_mgr = conn_mgr;
			// No state is known until the first player-state-changed reply has been parsed.
			AVPlayer_state = AVPlayerState.UNKNOWN;
		}

		/// <summary>
		/// Parses one reply: it checks that the reply is for the AV player class, then reads nodes
		/// in order and looks only at top-level ones. Example for getVolume: an error node equal to
		/// ERROR_SUCCESS sets result to SUCCESS and the state to RESULT. The result node moves the
		/// state to VOLUME. A level node with value "30" then raises
		/// OnGetVolumeResponseReceived(30, SUCCESS) and sets UNKNOWN, and any remaining nodes are
		/// skipped.
		/// </summary>
		private void ResponseCallBack(IPC_Message ipc_rspMsg)
		{

            Logger.Log("Start : AVPlayerImpl.ResponseCallBack");

			// The request id in the reply is the key used to find the argument saved by the
			// request method that sent it.
			int Req_ID = -1;
			System.String className = null;
			System.String Method_Name = null;
			// The state is a local that starts at HEADER, so nothing carries over from one reply
			// to the next.
			states state = states.HEADER;
			// Stays FAIL unless the error node holds a recognised string. Callbacks are raised
			// only once the error node has been read, so a reply without one raises nothing.
			ERROR result = ERROR.FAIL;

			Req_ID = ipc_rspMsg.GetRequestID();
			className = ipc_rspMsg.GetClassName();
			Method_Name = ipc_rspMsg.GetMethodName();

			// Replies for other classes are meant for other listeners on the same dispatcher and
			// are dropped here; == on C# strings compares their contents.
			if (className != com.elrotor.pc.allshare.media.API_STUB_Constants.CLASSNAME_AV_PLAYER)
			{
				return;
			}

			// ReadStart and ReadEnd bracket the node walk; the loop runs until Read returns false.
			ipc_rspMsg.ReadStart();

			while (ipc_rspMsg.Read())
			{
                String data = ipc_rspMsg.GetName();
                String value = ipc_rspMsg.GetValue();

				// The level tells how deep the current node sits. L1 nodes are skipped, so only
				// top-level nodes drive the state machine.
				switch (ipc_rspMsg.level)
				{

					// All parsing happens for top-level nodes, and the state chooses which node
					// name is acted on next.
					case (App_IPC.IPC_Message.LEVEL.L0):

						switch (state)
						{
								/* Parse for Header */
								case states.HEADER:
									// While in HEADER, any node other than the error node is
									// passed over.
									if (data == App_IPC.IPC_Constants.XML_ERROR) 
									{
										// The error string is matched against the stub constants
										// one by one; an unmatched string falls through to FAIL.
										if (value == com.elrotor.pc.allshare.media.API_STUB_Constants.ERROR_SUCCESS)
										{
											result = ERROR.SUCCESS;
										}
                                            else if (value == com.elrotor.pc.allshare.media.API_STUB_Constants.ERROR_OUT_OF_MEMORY)
										{
											result = ERROR.OUT_OF_MEMORY;
										}
                                            else if (value == com.elrotor.pc.allshare.media.API_STUB_Constants.ERROR_INVALID_ARGUMENT)
										{
											result = ERROR.INVALID_ARGUMENT;
										}
                                            else if (value == com.elrotor.pc.allshare.media.API_STUB_Constants.ERROR_INVALID_OBJECT)
										{
											result = ERROR.INVALID_OBJECT;
										}
                                            else if (value == com.elrotor.pc.allshare.media.API_STUB_Constants.ERROR_SERVICE_NOT_CONNECTED)
										{
											result = ERROR.SERVICE_NOT_CONNECTED;
										}
                                            else if (value == com.elrotor.pc.allshare.media.API_STUB_Constants.ERROR_NO_RESPONSE)
										{
											result = ERROR.NO_RESPONSE;
										}
                                            else if (value == com.elrotor.pc.allshare.media.API_STUB_Constants.ERROR_BAD_RESPONSE)
										{
											result = ERROR.BAD_RESPONSE;
										}
                                            else if (value == com.elrotor.pc.allshare.media.API_STUB_Constants.ERROR_NETWORK_NOT_AVAILABLE)
										{
											result = ERROR.NETWORK_NOT_AVAILABLE;
										}
                                            else if (value == com.elrotor.pc.allshare.media.API_STUB_Constants.ERROR_INVALID_DEVICE)
										{
											result = ERROR.INVALID_DEVICE;
										}
                                            else if (value == com.elrotor.pc.allshare.media.API_STUB_Constants.ERROR_FEATURE_NOT_SUPPORTED)
										{
											result = ERROR.FEATURE_NOT_SUPPORTED;
										}
                                            else if (value == com.elrotor.pc.allshare.media.API_STUB_Constants.ERROR_PERMISSION_NOT_ALLOWED)
										{
											result = ERROR.PERMISSION_NOT_ALLOWED;
										}
                                            else if (value == com.elrotor.pc.allshare.media.API_STUB_Constants.ERROR_ITEM_NOT_EXIST)
										{
											result = ERROR.ITEM_NOT_EXIST;
										}
										else
										{
											result = ERROR.FAIL;
										}

										// Default next state: replies that carry no value end
										// here, and the query methods below override it with
										// RESULT.
										state = states.UNKNOWN;

										// Commands get their callback right after the error node.
										// For play, the Content saved when the request was sent is
										// passed back. When the id is not in the table, getReqData
										// returns a new empty ReqData instead.
										if (Method_Name == com.elrotor.pc.allshare.media.API_STUB_Constants.METHODNAME_PLAY_LOCAL_CONTENT)
										{
											ReqData reqData = AVPlayerImpl.getReqData(Req_ID);
											OnPlayResponseReceived(reqData.cpObj, result);
										}
										else if (Method_Name == com.elrotor.pc.allshare.media.API_STUB_Constants.METHODNAME_PAUSE)
										{
											// pause, stop and resume report only the result, so
											// they need nothing from the request table.
											OnPauseResponseReceived(result);
										}
										else if (Method_Name == com.elrotor.pc.allshare.media.API_STUB_Constants.METHODNAME_STOP)
										{			
											OnStopResponseReceived(result);
										}
										else if (Method_Name == com.elrotor.pc.allshare.media.API_STUB_Constants.METHODNAME_RESUME)
										{		
											OnResumeResponseReceived(result);
										}	
										else if (Method_Name == com.elrotor.pc.allshare.media.API_STUB_Constants.METHODNAME_SEEK)
										{	
											ReqData reqData = AVPlayerImpl.getReqData(Req_ID);
											// seek saved the target time as the Content's starting
											// time. Example: seek(90000) stores 90000, and this
											// raises OnSeekResponseReceived(90000, result).
											OnSeekResponseReceived(reqData.cpObj.getStartingTime(), result);
										}
										else if (Method_Name == com.elrotor.pc.allshare.media.API_STUB_Constants.METHODNAME_GET_VALUME)
										{		
											// The volume value comes in later nodes, so parsing
											// goes on instead of calling back now.
											state = states.RESULT;
										}
										else if (Method_Name == com.elrotor.pc.allshare.media.API_STUB_Constants.METHODNAME_SET_VALUME)
										{		
											ReqData reqData = AVPlayerImpl.getReqData(Req_ID);
											// setVolume saved the level as a long starting time,
											// and the cast returns it to int; level 25 comes back
											// as 25.
											OnSetVolumeResponseReceived((int) reqData.cpObj.getStartingTime(), result);
										}
										else if (Method_Name == com.elrotor.pc.allshare.media.API_STUB_Constants.METHODNAME_GET_MUTE)
										{		
											state = states.RESULT;
										}
										else if (Method_Name == com.elrotor.pc.allshare.media.API_STUB_Constants.METHODNAME_SET_MUTE)
										{			
											ReqData reqData = AVPlayerImpl.getReqData(Req_ID);
											// setMute saved true as 1 and false as 0; any non-zero
											// starting time reads back as true.
											OnSetMuteResponseReceived((reqData.cpObj.getStartingTime() == 0 ? false : true), result);
										}
										else if (Method_Name == com.elrotor.pc.allshare.media.API_STUB_Constants.METHODNAME_GET_PLAY_POSITION)
										{		
											// The position value follows in later nodes, as with
											// the volume and mute queries.
											state = states.RESULT;
										}
										else if (Method_Name == com.elrotor.pc.allshare.media.API_STUB_Constants.METHODNAME_SUBSCRIBE)
										{			
											
										}
										else if (Method_Name == com.elrotor.pc.allshare.media.API_STUB_Constants.METHODNAME_PLAYER_STATE_CHANGED)
										{
											// A player-state-changed message carries the new state
											// in later nodes, so parsing goes on.
											state = states.RESULT;
										}
									}
									break;

								/* Parse for Results */
								case states.RESULT:
									// Only the result node moves parsing on. For the four
									// value-bearing methods, it chooses which value node to wait
									// for next.
									if (data == App_IPC.IPC_Constants.XML_RESULT) 
									{
										if (Method_Name == com.elrotor.pc.allshare.media.API_STUB_Constants.METHODNAME_GET_VALUME)
										{		
											state = states.VOLUME;
										}
										else if (Method_Name == com.elrotor.pc.allshare.media.API_STUB_Constants.METHODNAME_GET_MUTE)
										{		
											state = states.MUTE;
										}
										else if (Method_Name == com.elrotor.pc.allshare.media.API_STUB_Constants.METHODNAME_GET_PLAY_POSITION)
										{		
											state = states.PLAY_POSITION;
										}
										else if (Method_Name == com.elrotor.pc.allshare.media.API_STUB_Constants.METHODNAME_PLAYER_STATE_CHANGED)
										{
											state = states.PLAYER_STATE;
										}
										// For any other method the state is still RESULT here, so
										// parsing ends instead of matching further result nodes.
										if(state == states.RESULT)
										{
											state = states.UNKNOWN;
										}
									}
									break;

								/* Parse for Volume */
								case states.VOLUME:
									// VOLUME waits for the level node; other top-level nodes in
									// between are skipped.
									if (data == App_IPC.IPC_Constants.XML_RESULT_LEVEL) 
									{
										// Convert.ToInt32 returns 0 for a null string and throws
										// for text that is not a whole number in Int32 range.
										OnGetVolumeResponseReceived(System.Convert.ToInt32(value), result);
										state = states.UNKNOWN;
									}
									break;
								
								/* Parse for Mute */
								case states.MUTE:
									if (data == App_IPC.IPC_Constants.XML_RESULT_ON_OFF) 
									{
										// Only the exact lowercase string "true" counts as muted;
										// "True", "1" or anything else is reported as false.
										OnGetMuteResponseReceived("true" == value ? true : false, result);
										state = states.UNKNOWN;
									}
									break;

								/* Parse for Play Position */
								case states.PLAY_POSITION:
									if (data == App_IPC.IPC_Constants.XML_RESULT_POSITION) 
									{
										// The position is passed on as the integer parsed from the
										// node text, with no unit conversion.
										OnGetPlayPositionResponseReceived(System.Convert.ToInt32(value), result);
										state = states.UNKNOWN;
									}
									break;
								
								/* Parse for Player State */
								case states.PLAYER_STATE:
									if (data == App_IPC.IPC_Constants.XML_RESULT_PLAYER_STATE) 
									{
										// The state string is matched against the four stub
										// constants, and anything else becomes UNKNOWN.
										if (value == com.elrotor.pc.allshare.media.API_STUB_Constants.AVPLAYERSTATE_BUFFERING)
										{		
											AVPlayer_state = AVPlayerState.BUFFERING;
										}
										else if (value == com.elrotor.pc.allshare.media.API_STUB_Constants.AVPLAYERSTATE_PAUSED)
										{		
											AVPlayer_state = AVPlayerState.PAUSED;
										}
										else if (value == com.elrotor.pc.allshare.media.API_STUB_Constants.AVPLAYERSTATE_PLAYING)
										{		
											AVPlayer_state = AVPlayerState.PLAYING;
										}
										else if (value == com.elrotor.pc.allshare.media.API_STUB_Constants.AVPLAYERSTATE_STOPPED)
										{		
											AVPlayer_state = AVPlayerState.STOPPED;
										}
										else
										{
											// Because the field is set before the callback,
											// getPlayerState already returns the new state while
											// OnDeviceChanged runs.
											AVPlayer_state = AVPlayerState.UNKNOWN;
										}
										// Raised for every player-state reply, together with the
										// result parsed from that reply's error node.
										OnDeviceChanged(AVPlayer_state, result);
										state = states.UNKNOWN;
									}
									break;
						}
						break;

					// Nested nodes are read past but never acted on.
					case (App_IPC.IPC_Message.LEVEL.L1):
						break;
				}
			}
			ipc_rspMsg.ReadEnd();

            Logger.Log("End : AVPlayerImpl.ResponseCallBack");
		}
		

		/// <summary>
		/// Looks up the saved arguments for a request id. A missing id yields a new, empty ReqData
		/// instead of null, so callers always receive an object.
		/// </summary>
		private static ReqData getReqData(int reqId)
		{
			ReqData data = new ReqData();
			// Contains tests the keys, then IndexOfKey and GetByIndex fetch the value stored under
			// that key.
			if(AVPlayerReqList.Contains(reqId))
			{
				data = (ReqData) AVPlayerReqList.GetByIndex(AVPlayerReqList.IndexOfKey(reqId));
			}
			return data;
		}

		/// <summary>
		/// Deletes the entry for a request id; SortedList.Remove does nothing when the key is
		/// absent.
		/// </summary>
		private static void removeReqData(int reqId)
		{
			AVPlayerReqList.Remove(reqId);
		}

		
		/// <summary> {@inheritDoc}
		/// </summary>
		public override void play(Content content)
		{			
			Logger.Log("Start : AVPlayerImpl.play");

			// This process's id goes into both the header and the body as the app id.
			int pid = (System.Diagnostics.Process.GetCurrentProcess()).Id;
			App_IPC.IPC_Message ipc_reqMsg = new App_IPC.IPC_Message();
			ReqData req_data = new ReqData();
			
			Logger.Log("AVPlayerImpl : Creating AVPlayerImpl.play msg req."); 
			ipc_reqMsg.Clean();
			ipc_reqMsg.SetASFVersion(API_STUB_Constants.ASF_VERSION);
			ipc_reqMsg.SetAppID(pid);

			// One new id per request. The same id is written into the header, the XML body and the
			// table key, and ResponseCallBack reads it back from the reply to find the saved
			// entry.
			int iRequestId = ServiceConnector.getNewReqId();
			ipc_reqMsg.SetRequestID(iRequestId);

			ipc_reqMsg.SetClassName(API_STUB_Constants.CLASSNAME_AV_PLAYER);
			ipc_reqMsg.SetMethodName(API_STUB_Constants.METHODNAME_PLAY_LOCAL_CONTENT);

			ipc_reqMsg.WriteStart();
			// Body layout: a root node holding version, app id, request id, class and method name,
			// then an argument node holding this call's arguments. Each AddNodeAsChild opens a
			// level, and the two ExitToPrevLevel calls close the argument and root levels before
			// WriteEnd.
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ROOT);
			ipc_reqMsg.AddNodeAsChild(App_IPC.IPC_Constants.XML_ASF_VER, API_STUB_Constants.ASF_VERSION);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_APP_ID, pid.ToString());
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_REQ_ID, iRequestId.ToString());
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_CLASS_NAME, API_STUB_Constants.CLASSNAME_AV_PLAYER);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_METHOD_NAME, API_STUB_Constants.METHODNAME_PLAY_LOCAL_CONTENT);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ARGUMENT);
			// The play arguments are the content's file path, this player's device id and the
			// content's start offset.
			ipc_reqMsg.AddNodeAsChild(App_IPC.IPC_Constants.XML_ARGUMENT_CONTENT_FILE_PATH, content.getFilepath());
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ARGUMENT_PLAYER_DEVICE_ID, this.getID());
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ARGUMENT_START_POSITION, content.getStartingTime().ToString());
			ipc_reqMsg.ExitToPrevLevel();
			ipc_reqMsg.ExitToPrevLevel();
			ipc_reqMsg.WriteEnd();

			Logger.Log("AVPlayerImpl : Create AVPlayerImpl.play msg req. done"); 
			// The whole Content is kept so that OnPlayResponseReceived can report which content
			// the reply belongs to.
			req_data.cpObj = content;
			// Stored before sending so the entry already exists when a reply for this id is
			// handled; Add throws if the id is present already.
			AVPlayerReqList.Add(iRequestId, req_data);
			
			// Nothing is returned here; the outcome arrives later through ResponseCallBack.
			conn_mgr.SendReqASync(ipc_reqMsg);	

			Logger.Log("End : AVPlayerImpl.play");
		}
		
		/// <summary> {@inheritDoc}
		/// </summary>
		public override void stop()
		{			
			Logger.Log("Start : AVPlayerImpl.stop"); 

			int pid = (System.Diagnostics.Process.GetCurrentProcess()).Id;
			App_IPC.IPC_Message ipc_reqMsg = new App_IPC.IPC_Message();
			// stop, pause, resume and the three queries keep an empty ReqData, because their
			// replies need no saved argument.
			ReqData req_data = new ReqData();
			Logger.Log("AVPlayerImpl : Creating AVPlayerImpl.stop msg req."); 
			ipc_reqMsg.Clean();
			ipc_reqMsg.SetASFVersion(API_STUB_Constants.ASF_VERSION);
			ipc_reqMsg.SetAppID(pid);

			int iRequestId = ServiceConnector.getNewReqId();
			ipc_reqMsg.SetRequestID(iRequestId);

			ipc_reqMsg.SetClassName(API_STUB_Constants.CLASSNAME_AV_PLAYER);
			ipc_reqMsg.SetMethodName(API_STUB_Constants.METHODNAME_STOP);

			ipc_reqMsg.WriteStart();
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ROOT);
			ipc_reqMsg.AddNodeAsChild(App_IPC.IPC_Constants.XML_ASF_VER, API_STUB_Constants.ASF_VERSION);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_APP_ID, pid.ToString());
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_REQ_ID, iRequestId.ToString());
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_CLASS_NAME, API_STUB_Constants.CLASSNAME_AV_PLAYER);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_METHOD_NAME, API_STUB_Constants.METHODNAME_STOP);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ARGUMENT);
			ipc_reqMsg.AddNodeAsChild(App_IPC.IPC_Constants.XML_ARGUMENT_PLAYER_DEVICE_ID, this.getID());
			ipc_reqMsg.ExitToPrevLevel();
			ipc_reqMsg.ExitToPrevLevel();
			ipc_reqMsg.WriteEnd();


			Logger.Log("AVPlayerImpl : Create AVPlayerImpl.stop msg req. done"); 
			// This entry gets no cpObj, and the stop reply is handled without looking it up.
			AVPlayerReqList.Add(iRequestId, req_data);
			
			conn_mgr.SendReqASync(ipc_reqMsg);	

			Logger.Log("End : AVPlayerImpl.stop");
		}
		
		/// <summary> {@inheritDoc}
		/// </summary>
		public override void seek(long targetTime)
		{
			Logger.Log("Start : AVPlayerImpl.seek"); 

			int pid = (System.Diagnostics.Process.GetCurrentProcess()).Id;
			App_IPC.IPC_Message ipc_reqMsg = new App_IPC.IPC_Message();
			// This ReqData is filled with the target time after the message is built.
			ReqData req_data = new ReqData();
			Logger.Log("AVPlayerImpl : Creating AVPlayerImpl.seek msg req."); 
			ipc_reqMsg.Clean();
			ipc_reqMsg.SetASFVersion(API_STUB_Constants.ASF_VERSION);
			ipc_reqMsg.SetAppID(pid);

			int iRequestId = ServiceConnector.getNewReqId();
			ipc_reqMsg.SetRequestID(iRequestId);

			ipc_reqMsg.SetClassName(API_STUB_Constants.CLASSNAME_AV_PLAYER);
			ipc_reqMsg.SetMethodName(API_STUB_Constants.METHODNAME_SEEK);

			ipc_reqMsg.WriteStart();
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ROOT);
			ipc_reqMsg.AddNodeAsChild(App_IPC.IPC_Constants.XML_ASF_VER, API_STUB_Constants.ASF_VERSION);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_APP_ID, pid.ToString());
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_REQ_ID, iRequestId.ToString());
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_CLASS_NAME, API_STUB_Constants.CLASSNAME_AV_PLAYER);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_METHOD_NAME, API_STUB_Constants.METHODNAME_SEEK);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ARGUMENT);
			ipc_reqMsg.AddNodeAsChild(App_IPC.IPC_Constants.XML_ARGUMENT_PLAYER_DEVICE_ID, this.getID());
			// The target time goes into the start-position argument node, the same node play uses
			// for its offset.
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ARGUMENT_START_POSITION, targetTime.ToString());
			ipc_reqMsg.ExitToPrevLevel();
			ipc_reqMsg.ExitToPrevLevel();
			ipc_reqMsg.WriteEnd();

			Logger.Log("AVPlayerImpl : Create AVPlayerImpl.seek msg req. done"); 
			// A throwaway Content carries targetTime as its starting time, which gives the seek
			// reply the value to report.
			req_data.cpObj = new Content(new Content.LocalContentBuilder(), new Content.ContentInfoBuilder().setStartingTime(targetTime));
			AVPlayerReqList.Add(iRequestId, req_data);
			
			conn_mgr.SendReqASync(ipc_reqMsg);	

			Logger.Log("End : AVPlayerImpl.seek");
		}
		
		/// <summary> {@inheritDoc}
		/// </summary>
		public override void pause()
		{
			Logger.Log("Start : AVPlayerImpl.pause"); 

			int pid = (System.Diagnostics.Process.GetCurrentProcess()).Id;
			App_IPC.IPC_Message ipc_reqMsg = new App_IPC.IPC_Message();
			ReqData req_data = new ReqData();
			Logger.Log("AVPlayerImpl : Creating AVPlayerImpl.pause msg req."); 
			ipc_reqMsg.Clean();
			ipc_reqMsg.SetASFVersion(API_STUB_Constants.ASF_VERSION);
			ipc_reqMsg.SetAppID(pid);

			int iRequestId = ServiceConnector.getNewReqId();
			ipc_reqMsg.SetRequestID(iRequestId);

			ipc_reqMsg.SetClassName(API_STUB_Constants.CLASSNAME_AV_PLAYER);
			ipc_reqMsg.SetMethodName(API_STUB_Constants.METHODNAME_PAUSE);

			ipc_reqMsg.WriteStart();
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ROOT);
			ipc_reqMsg.AddNodeAsChild(App_IPC.IPC_Constants.XML_ASF_VER, API_STUB_Constants.ASF_VERSION);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_APP_ID, pid.ToString());
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_REQ_ID, iRequestId.ToString());
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_CLASS_NAME, API_STUB_Constants.CLASSNAME_AV_PLAYER);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_METHOD_NAME, API_STUB_Constants.METHODNAME_PAUSE);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ARGUMENT);
			ipc_reqMsg.AddNodeAsChild(App_IPC.IPC_Constants.XML_ARGUMENT_PLAYER_DEVICE_ID, this.getID());
			ipc_reqMsg.ExitToPrevLevel();
			ipc_reqMsg.ExitToPrevLevel();
			ipc_reqMsg.WriteEnd();

			Logger.Log("AVPlayerImpl : Create AVPlayerImpl.pause msg req. done"); 
			// As with stop, the pause reply reads nothing from this entry.
			AVPlayerReqList.Add(iRequestId, req_data);
			
			conn_mgr.SendReqASync(ipc_reqMsg);	

			Logger.Log("End : AVPlayerImpl.pause");
		}
		
		/// <summary> {@inheritDoc}
		/// </summary>
		public override void resume()
		{		
			Logger.Log("Start : AVPlayerImpl.resume"); 

			int pid = (System.Diagnostics.Process.GetCurrentProcess()).Id;
			App_IPC.IPC_Message ipc_reqMsg = new App_IPC.IPC_Message();
			ReqData req_data = new ReqData();
			Logger.Log("AVPlayerImpl : Creating AVPlayerImpl.resume msg req."); 
			ipc_reqMsg.Clean();
			ipc_reqMsg.SetASFVersion(API_STUB_Constants.ASF_VERSION);
			ipc_reqMsg.SetAppID(pid);

			int iRequestId = ServiceConnector.getNewReqId();
			ipc_reqMsg.SetRequestID(iRequestId);

			ipc_reqMsg.SetClassName(API_STUB_Constants.CLASSNAME_AV_PLAYER);
			ipc_reqMsg.SetMethodName(API_STUB_Constants.METHODNAME_RESUME);

			ipc_reqMsg.WriteStart();
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ROOT);
			ipc_reqMsg.AddNodeAsChild(App_IPC.IPC_Constants.XML_ASF_VER, API_STUB_Constants.ASF_VERSION);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_APP_ID, pid.ToString());
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_REQ_ID, iRequestId.ToString());
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_CLASS_NAME, API_STUB_Constants.CLASSNAME_AV_PLAYER);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_METHOD_NAME, API_STUB_Constants.METHODNAME_RESUME);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ARGUMENT);
			ipc_reqMsg.AddNodeAsChild(App_IPC.IPC_Constants.XML_ARGUMENT_PLAYER_DEVICE_ID, this.getID());
            ipc_reqMsg.ExitToPrevLevel();
			ipc_reqMsg.ExitToPrevLevel();
			ipc_reqMsg.WriteEnd();

			Logger.Log("AVPlayerImpl : Create AVPlayerImpl.resume msg req. done"); 
			// The resume reply likewise reports only the result and never reads this entry.
			AVPlayerReqList.Add(iRequestId, req_data);
			
			conn_mgr.SendReqASync(ipc_reqMsg);	

			Logger.Log("End : AVPlayerImpl.resume");
		}
		
		/// <summary> {@inheritDoc}
		/// </summary>
		public override void getVolume()
		{			
			Logger.Log("Start : AVPlayerImpl.getVolume"); 

			int pid = (System.Diagnostics.Process.GetCurrentProcess()).Id;
			App_IPC.IPC_Message ipc_reqMsg = new App_IPC.IPC_Message();
			ReqData req_data = new ReqData();
			Logger.Log("AVPlayerImpl : Creating AVPlayerImpl.getVolume msg req."); 
			ipc_reqMsg.Clean();
			ipc_reqMsg.SetASFVersion(API_STUB_Constants.ASF_VERSION);
			ipc_reqMsg.SetAppID(pid);

			int iRequestId = ServiceConnector.getNewReqId();
			ipc_reqMsg.SetRequestID(iRequestId);

			ipc_reqMsg.SetClassName(API_STUB_Constants.CLASSNAME_AV_PLAYER);
			ipc_reqMsg.SetMethodName(API_STUB_Constants.METHODNAME_GET_VALUME);

			ipc_reqMsg.WriteStart();
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ROOT);
			ipc_reqMsg.AddNodeAsChild(App_IPC.IPC_Constants.XML_ASF_VER, API_STUB_Constants.ASF_VERSION);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_APP_ID, pid.ToString());
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_REQ_ID, iRequestId.ToString());
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_CLASS_NAME, API_STUB_Constants.CLASSNAME_AV_PLAYER);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_METHOD_NAME, API_STUB_Constants.METHODNAME_GET_VALUME);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ARGUMENT);
			ipc_reqMsg.AddNodeAsChild(App_IPC.IPC_Constants.XML_ARGUMENT_PLAYER_DEVICE_ID, this.getID());
			ipc_reqMsg.ExitToPrevLevel();
			ipc_reqMsg.ExitToPrevLevel();
			ipc_reqMsg.WriteEnd();

			Logger.Log("AVPlayerImpl : Create AVPlayerImpl.getVolume msg req. done"); 
			
			// The volume is read from the reply's level node, so this entry stays empty.
			AVPlayerReqList.Add(iRequestId, req_data);
			
			conn_mgr.SendReqASync(ipc_reqMsg);	

			Logger.Log("End : AVPlayerImpl.getVolume");
		}
		
		/// <summary> {@inheritDoc}
		/// </summary>
		public override void setVolume(int level)
		{			
			Logger.Log("Start : AVPlayerImpl.setVolume"); 

			int pid = (System.Diagnostics.Process.GetCurrentProcess()).Id;
			App_IPC.IPC_Message ipc_reqMsg = new App_IPC.IPC_Message();
			ReqData req_data = new ReqData();
			Logger.Log("AVPlayerImpl : Creating AVPlayerImpl.setVolume msg req."); 
			ipc_reqMsg.Clean();
			ipc_reqMsg.SetASFVersion(API_STUB_Constants.ASF_VERSION);
			ipc_reqMsg.SetAppID(pid);

			int iRequestId = ServiceConnector.getNewReqId();
			ipc_reqMsg.SetRequestID(iRequestId);

			ipc_reqMsg.SetClassName(API_STUB_Constants.CLASSNAME_AV_PLAYER);
			ipc_reqMsg.SetMethodName(API_STUB_Constants.METHODNAME_SET_VALUME);

			ipc_reqMsg.WriteStart();
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ROOT);
			ipc_reqMsg.AddNodeAsChild(App_IPC.IPC_Constants.XML_ASF_VER, API_STUB_Constants.ASF_VERSION);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_APP_ID, pid.ToString());
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_REQ_ID, iRequestId.ToString());
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_CLASS_NAME, API_STUB_Constants.CLASSNAME_AV_PLAYER);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_METHOD_NAME, API_STUB_Constants.METHODNAME_SET_VALUME);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ARGUMENT);
			ipc_reqMsg.AddNodeAsChild(App_IPC.IPC_Constants.XML_ARGUMENT_PLAYER_DEVICE_ID, this.getID());
			// The volume level is written into the start-position argument node, just as seek's
			// target time is.
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ARGUMENT_START_POSITION, level.ToString());
			ipc_reqMsg.ExitToPrevLevel();
			ipc_reqMsg.ExitToPrevLevel();
			ipc_reqMsg.WriteEnd();

			Logger.Log("AVPlayerImpl : Create AVPlayerImpl.setVolume msg req. done"); 
			// The level is stored as the starting time so OnSetVolumeResponseReceived can report
			// it; int widens to long without loss.
			req_data.cpObj = new Content(new Content.LocalContentBuilder(), new Content.ContentInfoBuilder().setStartingTime(level));
			AVPlayerReqList.Add(iRequestId, req_data);
			
			conn_mgr.SendReqASync(ipc_reqMsg);	

			Logger.Log("End : AVPlayerImpl.setVolume");
		}
		
		/// <summary> {@inheritDoc}
		/// </summary>
		public override void getMute()
		{			
			Logger.Log("Start : AVPlayerImpl.getMute"); 

			int pid = (System.Diagnostics.Process.GetCurrentProcess()).Id;
			App_IPC.IPC_Message ipc_reqMsg = new App_IPC.IPC_Message();
			ReqData req_data = new ReqData();
			Logger.Log("AVPlayerImpl : Creating AVPlayerImpl.getMute msg req."); 
			ipc_reqMsg.Clean();
			ipc_reqMsg.SetASFVersion(API_STUB_Constants.ASF_VERSION);
			ipc_reqMsg.SetAppID(pid);

			int iRequestId = ServiceConnector.getNewReqId();
			ipc_reqMsg.SetRequestID(iRequestId);

			ipc_reqMsg.SetClassName(API_STUB_Constants.CLASSNAME_AV_PLAYER);
			ipc_reqMsg.SetMethodName(API_STUB_Constants.METHODNAME_GET_MUTE);

			ipc_reqMsg.WriteStart();
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ROOT);
			ipc_reqMsg.AddNodeAsChild(App_IPC.IPC_Constants.XML_ASF_VER, API_STUB_Constants.ASF_VERSION);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_APP_ID, pid.ToString());
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_REQ_ID, iRequestId.ToString());
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_CLASS_NAME, API_STUB_Constants.CLASSNAME_AV_PLAYER);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_METHOD_NAME, API_STUB_Constants.METHODNAME_GET_MUTE);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ARGUMENT);
			ipc_reqMsg.AddNodeAsChild(App_IPC.IPC_Constants.XML_ARGUMENT_PLAYER_DEVICE_ID, this.getID());
			ipc_reqMsg.ExitToPrevLevel();
			ipc_reqMsg.ExitToPrevLevel();
			ipc_reqMsg.WriteEnd();

			Logger.Log("AVPlayerImpl : Create AVPlayerImpl.getMute msg req. done"); 
			
			// The mute flag is read from the reply's on/off node, so this entry stays empty.
			AVPlayerReqList.Add(iRequestId, req_data);
			
			conn_mgr.SendReqASync(ipc_reqMsg);	

			Logger.Log("End : AVPlayerImpl.getMute");
		}
		
		/// <summary> {@inheritDoc}
		/// </summary>
		public override void setMute(bool m)
		{			
			Logger.Log("Start : AVPlayerImpl.setMute"); 
			
			int pid = (System.Diagnostics.Process.GetCurrentProcess()).Id;
			App_IPC.IPC_Message ipc_reqMsg = new App_IPC.IPC_Message();
			ReqData req_data = new ReqData();
			Logger.Log("AVPlayerImpl : Creating AVPlayerImpl.setMute msg req."); 
			ipc_reqMsg.Clean();
			ipc_reqMsg.SetASFVersion(API_STUB_Constants.ASF_VERSION);
			ipc_reqMsg.SetAppID(pid);

			int iRequestId = ServiceConnector.getNewReqId();
			ipc_reqMsg.SetRequestID(iRequestId);

			ipc_reqMsg.SetClassName(API_STUB_Constants.CLASSNAME_AV_PLAYER);
			ipc_reqMsg.SetMethodName(API_STUB_Constants.METHODNAME_SET_MUTE);

			ipc_reqMsg.WriteStart();
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ROOT);
			ipc_reqMsg.AddNodeAsChild(App_IPC.IPC_Constants.XML_ASF_VER, API_STUB_Constants.ASF_VERSION);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_APP_ID, pid.ToString());
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_REQ_ID, iRequestId.ToString());
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_CLASS_NAME, API_STUB_Constants.CLASSNAME_AV_PLAYER);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_METHOD_NAME, API_STUB_Constants.METHODNAME_SET_MUTE);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ARGUMENT);
			ipc_reqMsg.AddNodeAsChild(App_IPC.IPC_Constants.XML_ARGUMENT_PLAYER_DEVICE_ID, this.getID());
			// bool.ToString yields "True" or "False", and that text is what goes into the argument
			// node for the flag.
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ARGUMENT_START_POSITION, m.ToString ());
			ipc_reqMsg.ExitToPrevLevel();
			ipc_reqMsg.ExitToPrevLevel();
			ipc_reqMsg.WriteEnd();

			Logger.Log("AVPlayerImpl : Create AVPlayerImpl.setMute msg req. done"); 
			// The flag is packed as 1 or 0 in the starting time and unpacked by the zero test in
			// ResponseCallBack.
			req_data.cpObj = new Content(new Content.LocalContentBuilder(), new Content.ContentInfoBuilder().setStartingTime(m?1:0));
			AVPlayerReqList.Add(iRequestId, req_data);
			
			conn_mgr.SendReqASync(ipc_reqMsg);	

			Logger.Log("End : AVPlayerImpl.setMute");
		}
		
		/// <summary> {@inheritDoc}
		/// </summary>
		public override void getPlayPosition()
		{
			Logger.Log("Start : AVPlayerImpl.getPlayPosition"); 

			int pid = System.Diagnostics.Process.GetCurrentProcess().Id;
			App_IPC.IPC_Message ipc_reqMsg = new App_IPC.IPC_Message();
			ReqData req_data = new ReqData();
			Logger.Log("AVPlayerImpl : Creating AVPlayerImpl.getPlayPosition msg req."); 
			ipc_reqMsg.Clean();
			ipc_reqMsg.SetASFVersion(API_STUB_Constants.ASF_VERSION);
			ipc_reqMsg.SetAppID(pid);

			int iRequestId = ServiceConnector.getNewReqId();
			ipc_reqMsg.SetRequestID(iRequestId);

			ipc_reqMsg.SetClassName(API_STUB_Constants.CLASSNAME_AV_PLAYER);
			ipc_reqMsg.SetMethodName(API_STUB_Constants.METHODNAME_GET_PLAY_POSITION);

			ipc_reqMsg.WriteStart();
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ROOT);
			ipc_reqMsg.AddNodeAsChild(App_IPC.IPC_Constants.XML_ASF_VER, API_STUB_Constants.ASF_VERSION);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_APP_ID, pid.ToString());
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_REQ_ID, iRequestId.ToString());
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_CLASS_NAME, API_STUB_Constants.CLASSNAME_AV_PLAYER);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_METHOD_NAME, API_STUB_Constants.METHODNAME_GET_PLAY_POSITION);
			ipc_reqMsg.AddNodeAsSibling(App_IPC.IPC_Constants.XML_ARGUMENT);
			ipc_reqMsg.AddNodeAsChild(App_IPC.IPC_Constants.XML_ARGUMENT_PLAYER_DEVICE_ID, this.getID());
			ipc_reqMsg.ExitToPrevLevel();
			ipc_reqMsg.ExitToPrevLevel();
			ipc_reqMsg.WriteEnd();

			Logger.Log("AVPlayerImpl : Create AVPlayerImpl.getPlayPosition msg req. done"); 
			
			// The position is read from the reply's position node, so no argument is saved.
			AVPlayerReqList.Add(iRequestId, req_data);
			
			conn_mgr.SendReqASync(ipc_reqMsg);	

			Logger.Log("End : AVPlayerImpl.getPlayPosition");
		}
		
		/// <summary> {@inheritDoc}
		/// </summary>
		public override AVPlayerState getPlayerState()
		{
			// Returns the cached state without sending a request; it is UNKNOWN until a
			// player-state-changed reply has been parsed.
			return AVPlayer_state;
		}		
		
		/// <summary> {@inheritDoc}
		/// </summary>
		public override string getModelName()
		{
			// This getter and the ones after it forward to the wrapped device and send no request.
			return device.getModelName();
		}
		
		/// <summary> {@inheritDoc}
		/// </summary>
		public override DeviceType getDeviceType()
		{
			return device.getDeviceType();
		}
		
		/// <summary> {@inheritDoc}
		/// </summary>
		public override string getIPAdress()
		{
			return device.getIPAdress();
		}
		
		/// <summary> {@inheritDoc}
		/// </summary>
		public override string getName()
		{
			return device.getName();
		}
		
		/// <summary> {@inheritDoc}
		/// </summary>
		public override Uri getIcon()
		{
			return device.getIcon();
		}

		/// <summary> {@inheritDoc}
		/// </summary>
		public override string getID()
		{
			// The same id is written as the player device id into every request body built by this
			// class.
			return device.getID();
		}

		/// <summary> {@inheritDoc}
		/// </summary>
		public override DeviceDomain getDeviceDomain()
		{
			return device.getDeviceDomain();
		}

	}
}
