namespace CalleVex.Media.DRM
{
    using System;
    using CalleVex.Common.Resources;

	/// <summary>
	/// Thrown when trying to access a Property that does not exist.
	/// </summary>
	public class DRMPropertyNotFoundException : Exception
    {
        private string _Message = string.Empty;

		/// <summary>
		/// The text shown to the user joins the localized licence-failure text and the property
		/// name, so a missing property can be traced from the message alone.
		/// </summary>
		public DRMPropertyNotFoundException(string propName)
		{
			this._Message = string.Format("{0} - Property:{1}", Res.VPW_LicenseFailed, propName);
		}

		/// <summary>
		/// Overridden because the base constructor is never given the message.
		/// </summary>
		public override string Message
		{
			get
			{
				return _Message;
			}
		}
	}
}
