/*
 * Packs direct-transport request fields into one flat byte buffer, sends it to a CoreDataEngine as
 * the payload of an action, and decodes the fixed-layout reply. Send and RepeatSend write the same
 * header: a length-prefixed command string, the action type, a 2-byte request type and the
 * timeout. After that, Send writes three parameters, a length-prefixed body and an optional
 * length-prefixed option string. RepeatSend writes each parameter followed by its delta, then the
 * body, and never writes an option. Integers are written in host byte order by the two Convert
 * helpers, and ParsingResponseData reads them back in that same order with BitConverter.
 */
using System;

using System.Text;

using DeviceDataServiceLib;
using Kies.Common.Util;
using Kies.Interface;
using Kies.Interface.Util;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class DirectTransport : IDisposable
    {
        /// <summary>
        /// Engine that every status query and every built action is forwarded to; it is set once in
        /// the constructor and never replaced.
        /// </summary>
        private CoreDataEngine _dataService;

        #region :::::::::::::::::::::::::  Constructors  :::::::::::::::::::::::::::

		/// <summary>
		/// The engine is stored without a null check, so a null engine only fails later, at the
		/// first Send, RepeatSend or status call.
		/// </summary>
		public DirectTransport(CoreDataEngine dataService)
		{
            _dataService = dataService;
		}

		#endregion

        #region :::::::::::::::::::::::::  Methods  ::::::::::::::::::::::::::::::::
                
        /// <summary>
        /// Passes the engine's status straight through.
        /// </summary>
        public bool GetdataEngineStatus()
        {
            if (_dataService.GetdataEngineStatus() == true)
            {
                return true;
            }
            return false;
        }

        public void Send(DIRECTTRANSPORTPARAMS dtParams, tagACTION action)
        {
            int Offset = 0;
            // The constant 30 is 2 bytes for requestType plus seven 4-byte fields: command length,
            // actionType, timeOut, param1 to param3 and the body size. For example, the command
            // "ABC" with no body and no option gives 3 + 30 = 33 bytes. The body size sits at
            // offsets 29 to 32. A null obexCommand makes GetByteCount throw before anything is
            // sent.
            int DataSize = (int)Encoding.Default.GetByteCount(dtParams.obexCommand) + 2 + 4 * 7;
            if (dtParams.body != null)
            {
                DataSize += 4 * 2 + (int)dtParams.body.Length;
            }
            if (dtParams.option != null)
            {
                // The option adds a 4-byte length prefix plus its own bytes. Nothing is reserved
                // for the option when it is null.
                DataSize += 4 + (int)Encoding.Default.GetByteCount(dtParams.option);
            }
           

            byte[] DataBody = new byte[DataSize];

            byte[] obexCommandStr = ConvertUInt32ToBytes((uint)Encoding.Default.GetByteCount(dtParams.obexCommand));
            Array.Copy(obexCommandStr, 0, DataBody, Offset, obexCommandStr.Length);
            Offset += obexCommandStr.Length;
            byte[] obexCommand = Encoding.ASCII.GetBytes(dtParams.obexCommand);
            Array.Copy(obexCommand, 0, DataBody, Offset, obexCommand.Length);
            Offset += obexCommand.Length;

            byte[] actionTypeBytes = ConvertUInt32ToBytes(dtParams.actionType);
            Array.Copy(actionTypeBytes, 0, DataBody, Offset, actionTypeBytes.Length);
            Offset += actionTypeBytes.Length;

            // requestType is the only 2-byte field in the layout, so every field after it starts
            // at an odd offset whenever the command length is even.
            byte[] requestTypeBytes = ConvertUInt16ToBytes(dtParams.requestType);
            Array.Copy(requestTypeBytes, 0, DataBody, Offset, requestTypeBytes.Length);
            Offset += requestTypeBytes.Length;

			byte[] timeOutBytes = ConvertUInt32ToBytes(dtParams.timeOut);
			Array.Copy(timeOutBytes, 0, DataBody, Offset, timeOutBytes.Length);
			Offset += timeOutBytes.Length;


			byte[] param1Bytes = ConvertUInt32ToBytes(dtParams.param1);
			Array.Copy(param1Bytes, 0, DataBody, Offset, param1Bytes.Length);
			Offset += param1Bytes.Length;

			byte[] param2Bytes = ConvertUInt32ToBytes(dtParams.param2);
			Array.Copy(param2Bytes, 0, DataBody, Offset, param2Bytes.Length);
			Offset += param2Bytes.Length;

			byte[] param3Bytes = ConvertUInt32ToBytes(dtParams.param3);
			Array.Copy(param3Bytes, 0, DataBody, Offset, param3Bytes.Length);
			Offset += param3Bytes.Length;

            // The body-size field is always written, and it is zero when there is no body. This
            // keeps the option field, when present, at the same position relative to the body.
            if (dtParams.body != null)
            {
                byte[] bodySize = ConvertUInt32ToBytes((UInt32)(dtParams.body.Length));
                Array.Copy(bodySize, 0, DataBody, Offset, bodySize.Length);
                Offset += bodySize.Length;
                Array.Copy(dtParams.body, 0, DataBody, Offset, dtParams.body.Length);
                Offset += dtParams.body.Length;
            }
            else
            {
                byte[] bodySize = ConvertUInt32ToBytes((UInt32)0);
                Array.Copy(bodySize, 0, DataBody, Offset, bodySize.Length);
                Offset += bodySize.Length;
            }
            // When the option is null it is left out entirely, with no zero-length prefix, unlike
            // the body.
            if (dtParams.option != null)
            {
                byte[] option_strSize = ConvertUInt32ToBytes((uint)Encoding.Default.GetByteCount(dtParams.option));
                Array.Copy(option_strSize, 0, DataBody, Offset, option_strSize.Length);
                Offset += option_strSize.Length;
                byte[] option_str = Encoding.ASCII.GetBytes(dtParams.option);
                Array.Copy(option_str, 0, DataBody, Offset, option_str.Length);
                Offset += option_str.Length;
            }

			action.@params = new object();
			// The finished buffer becomes the action's payload; it replaces the placeholder object
			// assigned just above.
			action.@params = DataBody;
			
            // The action is handed to the engine only after the buffer is fully built. Anything Do
            // reads from the action therefore already includes the packed bytes.
            _dataService.Do(action);
        }
        public void RepeatSend(DIRECTTRANSPORTPARAMS dtParams, tagACTION action)
        {
            int Offset = 0;
            // The constant 42 is 2 bytes for requestType plus ten 4-byte fields: command length,
            // actionType, timeOut, the three params, the three deltas and the body size. "ABC"
            // with no body gives 45 bytes.
            int DataSize = (int)Encoding.Default.GetByteCount(dtParams.obexCommand) + 2 + 4 * 10;
            if (dtParams.body != null)
            {
                DataSize += 4 * 2 + (int)dtParams.body.Length;
            }
          

            byte[] DataBody = new byte[DataSize];

            byte[] obexCommandStr = ConvertUInt32ToBytes((uint)Encoding.Default.GetByteCount(dtParams.obexCommand));
            Array.Copy(obexCommandStr, 0, DataBody, Offset, obexCommandStr.Length);
            Offset += obexCommandStr.Length;
            byte[] obexCommand = Encoding.ASCII.GetBytes(dtParams.obexCommand);
            Array.Copy(obexCommand, 0, DataBody, Offset, obexCommand.Length);
            Offset += obexCommand.Length;

            byte[] actionTypeBytes = ConvertUInt32ToBytes(dtParams.actionType);
            Array.Copy(actionTypeBytes, 0, DataBody, Offset, actionTypeBytes.Length);
            Offset += actionTypeBytes.Length;

            byte[] requestTypeBytes = ConvertUInt16ToBytes(dtParams.requestType);
            Array.Copy(requestTypeBytes, 0, DataBody, Offset, requestTypeBytes.Length);
            Offset += requestTypeBytes.Length;

			byte[] timeOutBytes = ConvertUInt32ToBytes(dtParams.timeOut);
			Array.Copy(timeOutBytes, 0, DataBody, Offset, timeOutBytes.Length);
			Offset += timeOutBytes.Length;


			byte[] param1Bytes = ConvertUInt32ToBytes(dtParams.param1);
			Array.Copy(param1Bytes, 0, DataBody, Offset, param1Bytes.Length);
			Offset += param1Bytes.Length;

            // Each delta directly follows its own parameter, so the order is param1, delta1,
            // param2, delta2, param3, delta3. This differs from Send, where the three params are
            // adjacent.
            byte[] delta1Bytes = ConvertUInt32ToBytes(dtParams.delta1);
            Array.Copy(delta1Bytes, 0, DataBody, Offset, delta1Bytes.Length);
            Offset += delta1Bytes.Length;

			byte[] param2Bytes = ConvertUInt32ToBytes(dtParams.param2);
			Array.Copy(param2Bytes, 0, DataBody, Offset, param2Bytes.Length);
			Offset += param2Bytes.Length;

            byte[] delta2Bytes = ConvertUInt32ToBytes(dtParams.delta2);
            Array.Copy(delta2Bytes, 0, DataBody, Offset, delta2Bytes.Length);
            Offset += delta2Bytes.Length;

			byte[] param3Bytes = ConvertUInt32ToBytes(dtParams.param3);
			Array.Copy(param3Bytes, 0, DataBody, Offset, param3Bytes.Length);
			Offset += param3Bytes.Length;

            byte[] delta3Bytes = ConvertUInt32ToBytes(dtParams.delta3);
            Array.Copy(delta3Bytes, 0, DataBody, Offset, delta3Bytes.Length);
            Offset += delta3Bytes.Length;

            // No option field follows, and Offset is not advanced after the body because nothing
            // else is written.
            if (dtParams.body != null)
            {
                byte[] bodySize = ConvertUInt32ToBytes((UInt32)(dtParams.body.Length));
                Array.Copy(bodySize, 0, DataBody, Offset, bodySize.Length);
                Offset += bodySize.Length;
                Array.Copy(dtParams.body, 0, DataBody, Offset, dtParams.body.Length);
            }
            else
            {
                byte[] bodySize = ConvertUInt32ToBytes((UInt32)0);
                Array.Copy(bodySize, 0, DataBody, Offset, bodySize.Length);
            }
           
			action.@params = new object();
			action.@params = DataBody;
			
            _dataService.Do(action);
        }
        

		/// <summary>
		/// Writes the value through a pointer, so the bytes come out in the host's native order.
		/// For example, on a little-endian machine 1 becomes 01 00 00 00.
		/// </summary>
		public unsafe byte[] ConvertUInt32ToBytes(UInt32 value)
        {
            byte[] destByte = new byte[sizeof(UInt32)];
            fixed (byte* dest = destByte)
            {
                *((UInt32*)dest) = (UInt32)value;
            }
            return destByte;
        }
        /// <summary>
        /// Same as the 32-bit helper but for 2 bytes. For example, 0x0102 becomes 02 01 on a
        /// little-endian machine.
        /// </summary>
        public unsafe byte[] ConvertUInt16ToBytes(UInt16 value)
        {
            byte[] destByte = new byte[sizeof(UInt16)];
            fixed (byte* dest = destByte)
            {
                *((UInt16*)dest) = (UInt16)value;
            }
            return destByte;
        }

        /// <summary>
        /// Reads four 4-byte values from offsets 0, 4, 8 and 12 into the ref arguments. Any
        /// exception is logged and turns into false, and the ref values read before the failure
        /// keep their new contents.
        /// </summary>
        public bool ParsingResponseData(byte[] rpsData, ref UInt32 actionType, ref UInt32 retParam1,
            ref UInt32 retParam2, ref UInt32 retParam3, ref byte[] body)
        {
            try
            {
                int Offset = 0;
                // A null rpsData throws here and ends in the catch. A reply shorter than 16 bytes
                // makes one of the BitConverter reads throw.
                int nSize = (int)rpsData.GetLength(0);
                byte[] tmp = new byte[nSize];
                Buffer.BlockCopy(rpsData, 0, tmp, 0, nSize);
                #region retParam parsing to little endian
                actionType = BitConverter.ToUInt32(tmp, 0);
                Offset += 4;
                retParam1 = BitConverter.ToUInt32(tmp, Offset);
                Offset += 4;
                retParam2 = BitConverter.ToUInt32(tmp, Offset);
                Offset += 4;
                retParam3 = BitConverter.ToUInt32(tmp, Offset);

                // Only a caller-allocated body receives the bytes after offset 16, and it must
                // hold at least nSize - 16 bytes. For example, a 20-byte reply copies its last 4
                // bytes. When body is null, those trailing bytes are ignored.
                if (null != body) // body copy
                {
                    Offset += 4;
                    Buffer.BlockCopy(tmp, Offset, body, 0, nSize - Offset);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Message and stack trace are joined into one log entry at error level before the
                // method reports failure.
                OBRARENLogger.Log(string.Format("[EBOOK] {0}", (ex.Message + ex.StackTrace)),
                    LOG_LEVEL.ERROR);
                return false;
            }
            return true;
        }

        #endregion

        #region :::::::::::::::::::::::::  Interface Methods  :::::::::::::::::::::::::::::
        
        public void Dispose()
        {
            //There is no method to invoke, so this method doesn't do anything.
        }

        #endregion
    }
}
