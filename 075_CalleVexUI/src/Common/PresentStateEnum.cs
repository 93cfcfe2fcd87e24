namespace CalleVex.UI.Common
{
	/// <summary>
	/// PresentState 에 대한 요약 설명입니다.
	/// </summary>
	public enum PresentStateEnum
	{
		/// <summary>
		/// Load and save phases of a source and a target.
		/// </summary>
		None,
		Ready,
		LoadingSource,
		LoadedSource,
		LoadingTarget,
		LoadedTarget,
		SavingTarget,
		Saved,
		// Names that the calendar (089) uses.
		initail = None,
		ReadyToGetSrc = Ready,
		DevicesToDevice = Ready,
		LoadingSrc = LoadingSource,
		LoadedSrc = LoadedSource,
		LoadingDst = LoadingTarget,
		LoadedDst = LoadedTarget,
		DoingDst = SavingTarget,
		Saving = SavingTarget,
		Sending = SavingTarget,
		Save = Saved,
		SavingCompleted = Saved,
		// Names that the phone book widget's phone-to-phone copy uses.
		INIT = SavingCompleted + 1,
		CONFIRM_SOURCE_AS_TARGET,
		SAVED_SOURCE_AS_TARGET,
		MERGE_SOURCE_AS_TARGET,
		DtoD,
		Processing,
		LOADING = LoadingSource,
		Loading = LoadingSource,
		LOAD_SOURCE_AS_TARGET = LoadingTarget,
		SAVING_SOURCE_AS_TARGET = SavingTarget,
		DONE = Saved,
	}
}
