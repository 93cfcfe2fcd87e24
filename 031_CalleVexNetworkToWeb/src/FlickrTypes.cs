using System;
using System.Xml;
using System.Xml.Serialization;

namespace CalleVex.Network.ToWeb
{
	/// <summary>
	/// Generic REST response: the stat attribute, err on failure, and every other child element in
	/// AllElements. Callers read AllElements[0] as the method result.
	/// </summary>
	[XmlRoot("rsp", Namespace = "", IsNullable = false)]
	[Serializable]
	public class Flickr_Response
	{
		#region Variables

		[XmlAttribute("stat", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public ResponseStatus Status;

		[XmlElement("err", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public ResponseError Error;
		[XmlAnyElement, NonSerialized]
		public XmlElement[] AllElements;

		#endregion
	}

	///<summary>
	/// Authentication class.
	///</summary>
	[Serializable]
	public class Auth
	{
		#region Variables

		private String _token;
		private AuthLevel _permissions;
		private FoundUser _user;

		#endregion

		#region Properties
		/// <summary>
		/// Authentication Token. SHOULD CURRENTLY REMAIN PRIVATE. Used to authenticate a user in subsequent calls.
		/// </summary>
		public String Token
		{
			get { return _token; }
			set { _token = value; }
		}

		/// <summary>
		/// The permissions the user has granted your application.
		/// </summary>
		public AuthLevel Permissions
		{
			get { return _permissions; }
			set { _permissions = value; }
		}

		/// <summary>
		/// A FoundUser object, containing at least the userid and username of the authenticated user.
		/// Depending on the permissions of the authenticating user, more information may be available.
		/// </summary>
		public FoundUser User
		{
			get { return _user; }
			set { _user = value; }
		}

		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public Auth()
		{
		}

		/// <summary>
		/// Expects token, perms and user children, and a missing one throws. perms is matched to
		/// AuthLevel case-insensitively.
		/// </summary>
		internal Auth(XmlElement element)
		{
			Token = element.SelectSingleNode("token").InnerText;
			Permissions = (AuthLevel)Enum.Parse(typeof(AuthLevel), element.SelectSingleNode("perms").InnerText, true);
			
			XmlNode userNode = element.SelectSingleNode("user");
			User = new FoundUser(userNode);
		}
	}

	///<summary>
	/// This is the structure that holds user information when using flickr.auth.checkToken.
	///</summary>
	[Serializable]
	public class FoundUser
	{
		#region Variables

		private String _userId;
		private String _username;

		#endregion

		#region Properties

		/// <summary>
		/// The NSID of the user.
		/// </summary>
		public String UserId
		{
			get { return _userId; }
			set { _userId = value; }
		}

		/// <summary>
		/// The Username of the user.
		/// </summary>
		public String Username
		{
			get { return _username; }
			set { _username = value; }
		}

		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public FoundUser()
		{
		}

		internal FoundUser(String userId, String username)
		{
			_userId = userId;
			_username = username;
		}

		internal FoundUser(XmlNode node)
		{
			// id takes precedence over nsid when both are present. A username child element takes
			// precedence over the username attribute.
			if (node.Attributes["nsid"] != null)
				_userId = node.Attributes["nsid"].Value;
			if (node.Attributes["id"] != null )
				_userId = node.Attributes["id"].Value;
			if ( node.Attributes["username"] != null )
				_username = node.Attributes["username"].Value;

			if (node.SelectSingleNode("username") != null)
				_username = node.SelectSingleNode("username").InnerText;
		}
	}

	/// <summary>
	/// Response of the upload endpoint: photoid on success, err otherwise.
	/// </summary>
	[XmlRoot("rsp")]
	public class Uploader
	{
		#region Variables

		private ResponseStatus _status;
		private String _photoId;
		private String _ticketId;
		private ResponseError _error;

		#endregion

		[XmlAttribute("stat", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public ResponseStatus Status
		{
			get { return _status; }
			set { _status = value; }
		}

		[XmlElement("photoid", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public String PhotoId
		{
			get { return _photoId; }
			set { _photoId = value; }
		}

		/// <summary>
		/// Returns the TicketId.
		/// </summary>
		[XmlElement("ticketid", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public String TicketId
		{
			get { return _ticketId; }
			set { _ticketId = value; }
		}

		[XmlElement("err", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public ResponseError Error
		{
			get { return _error; }
			set { _error = value; }
	}
	}
}
