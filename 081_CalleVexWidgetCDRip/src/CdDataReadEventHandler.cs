namespace CalleVex.Widget.CDRip
{
	/// <summary>
	/// A method that will handle CD data read events when this component is
	/// controlling where the CD data is eventually stored.
	/// </summary>
	/// <param name="sender">The source of the event</param>
	/// <param name="ea">A DataReadEventArgs object</param>
	public delegate void CdDataReadEventHandler(object sender, DataReadEventArgs ea);
}
