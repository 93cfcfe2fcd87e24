namespace CalleVex.Widget.CDRip
{
	/// <summary>
	/// A method that will handle CD data read progress events.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="ea">A ReadProgressEventArgs object.</param>
	public delegate void CdReadProgressEventHandler(object sender, ReadProgressEventArgs ea);
}
