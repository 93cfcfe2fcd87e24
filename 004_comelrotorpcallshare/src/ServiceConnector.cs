using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Diagnostics;

namespace com.elrotor.pc.allshare
{
    /// <summary>
    /// ServiceConnector enable the user to create and destroy the ServiceProvider by connecting and disconnecting to the AllShareFramework service.
    /// One user only create one ServiceProvider. But there are three exceptional cases. 
	/// 1) sync method : create&delete&create by one user 2) async method : create&create 3) async method : delete&create.
    /// </summary>
    public class ServiceConnector
    {
        #region MEMBERS
        /// <summary>
        /// Reset to -1 when a disconnect succeeds; the constructor sets it to the current process
        /// ID.
        /// </summary>
        private static int processId = -1;
        /// <summary>
        /// Used as the lock object by create and delete, so it must exist before either one takes
        /// the lock. It is set back to null after a successful disconnect, so the next create
        /// builds a new one.
        /// </summary>
        private static ServiceConnector sc_Obj = null;// only one ServiceConnector could have in 1 process	
		private static ServiceProvider sp_Obj = null;

		/// <summary>
		/// Stays true while a connect is pending and after it succeeds. A connect failure resets it
		/// only when no provider exists yet, so a later create can try again.
		/// </summary>
		private static bool sp_createReq = false;// This is the flag that the Create Service Provider request is already done by the user
		private static bool sp_deleteReq = false;// This is the flag that the Delete Service Provider request is in process
        #endregion

        #region PUBLIC_METHOD
        /// <summary>
		/// This method asynchronously create the ServiceProvider instance.
        /// <see cref="Created"/>
        /// </summary>
		public static void createServiceProvider()
        {	
			// Create object, if it is first time.
            if (null == sc_Obj)
            {
                // The null check and the assignment happen outside the lock, so two threads
                // calling at the same time can each build an object and lock different ones.
                sc_Obj = new ServiceConnector(); // create ServiceConnector object
            }

			ERROR err;
			lock(sc_Obj) 
			{

				// The first caller starts the native connect. Later callers either reuse the
				// existing provider or get an exception while a connect or a delete is still
				// pending.
				if(sp_createReq == false)
				{
					// This is a new Create Service Provider operation
					sp_createReq = true;
					
					// Connect to the AllShareFramework.
					err = asf_connect(OnResponseConnectCB);
					
					// Connect is not success
					if(err != ERROR.SUCCESS)
					{
						// Only when Create Service Provider operation is new (sp_Obj is NULL), then reset, othewise retain the old value
						if(sp_Obj == null)
						{
							// If this stayed true after a failed first connect, every later create
							// would throw "create Request is in process" because sp_Obj would
							// still be null.
							sp_createReq = false;
						}
						OnCreated(null, ServiceState.DISABLED, err);
					}
				}
				else
				{
	                // This reuse path raises Created synchronously on the calling thread while
	                // holding the lock. A new connect instead reports through OnConnectCB.
	                if(null != sp_Obj && sp_deleteReq == false )
					{
						//Service Provider already exists.
						((ServiceProviderImpl)sp_Obj).ObjCount++;
						// The reference count is increased first, so a handler that calls
						// deleteServiceProvider sees the new count.
						OnCreated(sp_Obj, sp_Obj.getServiceState(), ERROR.SUCCESS);
					}
					else if (sp_deleteReq == true)
					{
						// Create operation is being processed but there is a destroy operation also requested.
						throw new Exception ("Previous Service Provider delete Request is in process.");					
					}
					//sp_Obj is null
					else
					{
						// Create operation is already requested by another thread.
						throw new Exception ("Previous Service Provider create Request is in process.");
					}
				}

			}
						
            // A successful return only means the request was accepted; the result arrives later
            // through Created.
            return;
        }

        /// <summary>
        /// This method destroy(unbind) the service provider instance if there is only one ServiceProvider instance.
        /// If there are two or more ServiceProvider instances, only decrease the reference count.
        /// <exception cref="Exception"> Throws exception when ServiceProvider either does not exist(was not created)</exception>
        /// </summary>
		public static void deleteServiceProvider()
		{
			// if Service Provider does not exist (not created yet), throw exception.

			if(null == sc_Obj)
			{
				throw new Exception ("Service Provider does not exist.");
			}

			// Disconnect resets sc_Obj to null in its callback, so a call that runs after a
			// completed delete throws at the check above instead of here.
			lock(sc_Obj)
			{
				if(null != sp_Obj)
				{
					// Only the last holder disconnects. With a count of 3, two deletes only
					// decrease it, and the third starts the native disconnect.
					if(1 == ((ServiceProviderImpl)sp_Obj).ObjCount && sp_deleteReq == false)
					{
						// Set the flag that the Delete Service Provider request is processing
						sp_deleteReq = true;
						
						// Clear the device map in the DeviceFinderImp
						DeviceFinderImpl.clearDeviceList(); 

						// The count is not decreased here; OnDisconnectCB decreases it and clears
						// all state only when the disconnect succeeds. On failure sp_deleteReq
						// is reset, so a later delete can try again.
						ERROR err = asf_disconnect(OnResponseDisconnectCB);
						if(err != ERROR.SUCCESS)
						{
							sp_deleteReq = false;
							OnDeleted(sp_Obj.getServiceState(), err);
						}

					}
					else
					{
						// Operation count is not 1, or a delete is already in process
						// Delete operation is not yet requested by anyone
						
						if(sp_deleteReq == false)
						{
							// Decrease the operation count by 1.
							((ServiceProviderImpl)sp_Obj).ObjCount--;
							
							// Reported synchronously with DISABLED even though the shared provider
							// stays connected for the other holders.
							OnDeleted(ServiceState.DISABLED, ERROR.SUCCESS);
						}
						else// (sp_deleteReq == true)
						{
							// Service Provider delete request is already called by other thread
							throw new Exception ("Previous Service Provider delete Request is in process.");
						}
					}
				}
				else
				{
					throw new Exception ("Service Provider does not exist.");
				}
			}

		}

		// Declaration of the delegate for getting the response from create Service Provider
		public delegate void CreateResponseListener(ServiceProvider provider, ServiceState state, ERROR err);//delegate type define
		// This is the event for the creation response
		public static event CreateResponseListener Created;

		// Declaration of the delegate for getting the response from delete Service Provider
		public delegate void DeleteResponseListener(ServiceState state, ERROR err);
		// This is the event for the deletion response
		public static event DeleteResponseListener Deleted;
		#endregion

        #region PRIVATE_METHOD
	    // Constructor that prevent a default instance of the ServiceConnector class from being created.
		private ServiceConnector()
		{
			// Process ID that will be used as a way to check whether it is a same process
			processId = System.Diagnostics.Process.GetCurrentProcess().Id;
		}

		[DllImport("ASFAPI",CallingConvention=CallingConvention.StdCall)]
		private static extern ERROR asf_connect(ResponseCB cb);

		[DllImport("ASFAPI",CallingConvention=CallingConvention.StdCall)]
		private static extern ERROR asf_disconnect(ResponseCB cb);

        //Delegate for notifying the create service provider result
        private delegate void ResponseCB(ERROR err);
		/// <summary>
		/// Kept in static fields so the delegates passed to native code stay reachable and are not
		/// garbage-collected while the callback may still fire.
		/// </summary>
		private static ResponseCB OnResponseConnectCB = new ResponseCB(OnConnectCB);
		private static ResponseCB OnResponseDisconnectCB = new ResponseCB(OnDisconnectCB);

		// Calls the object to notify the response of CreateServiceProvider.
		private static void OnCreated(ServiceProvider provider, ServiceState state, ERROR err)
		{
			// Created may have no subscribers; in that case the result is dropped without error.
			if (null != (Created))
			{
				Created(provider, state, err);
			}
		}

		// Calls the object to notify the response of DeleteServiceProvider.
		private static void OnDeleted(ServiceState state, ERROR err)
		{
			if(null != Deleted)
			{
				Deleted(state, err);
			}
		}

		// Callback Function of the asf_connect
		private static void OnConnectCB (ERROR err)
		{
			// OnConnectCB does not take the sc_Obj lock, so its writes to sp_Obj and the shared
			// state can overlap with create or delete calls on other threads.
			if (ERROR.SUCCESS == err)
			{			
				// Create the service provider object
				sp_Obj = new ServiceProviderImpl();
				((ServiceProviderImpl)sp_Obj).ObjCount++;

				// The state is static and shared by every ServiceProviderImpl, so getServiceState
				// reflects this value for any instance.
				ServiceProviderImpl.state = ServiceState.ENABLED;

				OnCreated(sp_Obj, ServiceState.ENABLED, err);				
			}
			else
			{
				if (sp_Obj == null)
				{
					sp_createReq = false;
				}
				OnCreated(null, ServiceState.DISABLED, err);
			}
		}

		// Callback Function of the asf_disconnect
		private static void OnDisconnectCB (ERROR err)
		{
			if (ERROR.SUCCESS == err)
			{
				// Decrease the reference count
				((ServiceProviderImpl)sp_Obj).ObjCount--;

				// Remove the ServiceProvider instance
				sp_Obj = null;

				// A later createServiceProvider builds a new ServiceConnector and a new lock
				// object.
				sc_Obj = null;

				sp_createReq = false;
				sp_deleteReq = false;
				processId = -1;
				
				// Set before Deleted is raised, so handlers that call getServiceState already see
				// DISABLED.
				ServiceProviderImpl.state = ServiceState.DISABLED;
				
				OnDeleted(ServiceState.DISABLED, err);
			}
			else
			{
				// On failure the provider and its count stay as they were; only sp_deleteReq is
				// reset so a later delete can try again.
				sp_deleteReq = false;
				OnDeleted(ServiceState.DISABLED, err);
			}
		}

        #endregion
    }

    /// <summary>
    /// This class represents the AllShare Framework service.
    /// </summary>
	internal class ServiceProviderImpl : ServiceProvider
	{
		#region MEMBERS
		/// <summary>
		/// Lists the number of threads that created this object
		/// </summary>
		public UInt16 ObjCount;
		/// <summary>
		/// Created on first use by getDeviceFinder and kept for the life of this provider.
		/// </summary>
		private DeviceFinder deviceFinder = null;
		#endregion

		#region CONSTRUCTOR
		// Constructor is declared internal so that only the ServiceConnector creates this object
		internal ServiceProviderImpl()
		{
		}
		#endregion

		#region PUBLIC METHODS
		/// <summary>
        /// This method returns the current service state.
        /// </summary>
		public override ServiceState getServiceState() 
		{
			// Reads the static field, not per-instance data.
			return state;
		}

		/// <summary>
		/// This method gets the DeviceFinder, creating it on first use.
		/// </summary>
		public override DeviceFinder getDeviceFinder()
		{
			// Not synchronized; two threads calling at the same time may each create a
			// DeviceFinderImpl.
			if(null == deviceFinder)
			{
				deviceFinder = new DeviceFinderImpl();
			}
			return deviceFinder;
		}
		
		#endregion

		#region VARIABLES	
		//this indicates the current state of the AF service. DeviceFinder and Device classes should be aware this variable.
		internal static ServiceState state = ServiceState.UNKNOWN;
		#endregion
      }
}
