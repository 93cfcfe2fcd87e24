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
	}
}
