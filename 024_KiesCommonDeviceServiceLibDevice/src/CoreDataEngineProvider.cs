/*
 * Keeps one CoreDataEngine per string key in static dictionaries, with a reference count per
 * engine, so that callers using the same key share one engine. CreateCoreDataEngine adds a
 * reference, and Dispose releases one and disposes the engine when the count reaches zero.
 * RemoveValue forgets a key without disposing its engine.
 */
using System;
using System.Collections.Generic;
using DeviceDataServiceLib;
using Kies.Interface.Device;
using Kies.Interface.Util;
using Kies.Common.Util;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class CoreDataEngineProvider
    {
        /// <summary>
        /// Maps each key to its engine; the engine's count is kept in
        /// _coreDataEngineReferenceCount, and both entries are added and removed together.
        /// </summary>
        static Dictionary<string, CoreDataEngine> _coreDataEngineDictionary = null;
        static Dictionary<CoreDataEngine, int> _coreDataEngineReferenceCount = null;


        private static void Log(string strMsg)
        {
             OBRARENLogger.Log( "[CoreDataEngineProvider] " + strMsg, LOG_LEVEL.INFO);
        }



        static CoreDataEngineProvider()
        {
            _coreDataEngineDictionary = new Dictionary<string, CoreDataEngine>();
            _coreDataEngineReferenceCount = new Dictionary<CoreDataEngine, int>();
        }


        /// <summary>
        /// A known key has its count increased and gets the existing engine back; a new key gets a
        /// new engine with count 1. Two calls with the same key return the same engine and leave a
        /// count of 2.
        /// </summary>
        public static CoreDataEngine CreateCoreDataEngine(string key)
        {
            
            if (_coreDataEngineDictionary.ContainsKey(key))
            {
                Log("CreateCoreDataEngine  - return key : " + key);
                _coreDataEngineReferenceCount[_coreDataEngineDictionary[key]] = _coreDataEngineReferenceCount[_coreDataEngineDictionary[key]] + 1;
                return _coreDataEngineDictionary[key];
            }

            Log("CreateCoreDataEngine  - Create key" + key);
            CoreDataEngine cde = new CoreDataEngine();
            _coreDataEngineDictionary.Add(key, cde);
            _coreDataEngineReferenceCount.Add(cde, 1);


            return cde;
        }

        /// <summary>
        /// Removes the key and its count entry whatever the count was, without disposing the
        /// engine; later Dispose calls for this key find nothing to do.
        /// </summary>
        public static void RemoveValue(string key)
        {
            Log("RemoveValue - key : " + key);
            if (_coreDataEngineDictionary.ContainsKey(key))
            {
            		if (_coreDataEngineReferenceCount.ContainsKey(_coreDataEngineDictionary[key]))
					{
						_coreDataEngineReferenceCount[_coreDataEngineDictionary[key]] = _coreDataEngineReferenceCount[_coreDataEngineDictionary[key]] - 1;
                			_coreDataEngineReferenceCount.Remove(_coreDataEngineDictionary[key ]);
					}
				_coreDataEngineDictionary.Remove(key);
				

			}
			
            
        }


        /// <summary>
        /// Decrements the count and acts only when it reaches 0. With a count of 2, the first call
        /// leaves 1 and keeps the engine, and the second disposes it and removes both entries.
        /// Unknown keys are ignored, and exceptions are logged, not thrown.
        /// </summary>
        public static void Dispose(string key)
        {
            try
            {
                if (_coreDataEngineDictionary.ContainsKey(key))
                {
                    // The assignment inside the condition stores the decremented count before it
                    // is compared with zero.
                    if (( _coreDataEngineReferenceCount[_coreDataEngineDictionary[key]] = _coreDataEngineReferenceCount[_coreDataEngineDictionary[key]] -1)==0 )
                    {
                        _coreDataEngineDictionary[key].Dispose();
						if (_coreDataEngineReferenceCount.ContainsKey(_coreDataEngineDictionary[key]))
						{
                 		_coreDataEngineReferenceCount.Remove(_coreDataEngineDictionary[key]);
						}
                	   _coreDataEngineDictionary.Remove(key);
                    	Log( "Dispose key : " + key);
                    }
                  
                }
            }
            catch (Exception exception)
            {
                Log(exception.Message + exception.StackTrace);
            }
        }

        public static bool IsContain(string key)
        {
            Log("IsContain - key : " + key);
            return _coreDataEngineDictionary.ContainsKey(key);
        }
    }
}
