namespace com.elrotor.pc.allshare
{
	/// <summary>
	/// Library constants
	/// </summary> 
	class Constants
	{
		// ASF API DLL name
		internal const string C_ASFAPI_DLL = "ASFAPI";

		// ASF Library version
		public const string ASF_VERSION = "0.2";

		// ELROTOR Device's type
		internal const int System_Type = 4;

		// Common Event Constants
		public const string SP_CREATE_REQ_IN_PROGRESS = "Previous Service Provider create Request is in process.";

		public const string SP_DELETE_REQ_IN_PROGRESS = "Previous Service Provider delete Request is in process.";

		public const string SP_NOT_EXIST = "Service Provider does not exist.";

		//////////
		// Service Provider Linux Constants
		/////////
		private const int BIT_32 = 4;

		/// <summary>
		/// Pointer sizes in bytes for 32-bit and 64-bit builds.
		/// </summary>
		private const int BIT_64 = 8;
	}
} // com.elrotor.pc.allshare
