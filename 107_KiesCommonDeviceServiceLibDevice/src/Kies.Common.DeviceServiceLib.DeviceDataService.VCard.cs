/*
 * Turns vCard property lines into one contact record. VCardItem splits a raw "NAME;PARAMS:VALUE"
 * line, or takes the three parts directly, works out the value encoding from the parameters, and
 * joins continuation lines through AppendValue. It can also write itself back out with folding.
 * VCard receives items through Parse, keeps every one in _item, and SetValue dispatches on the
 * property name to fill scalar fields and lists. Birthday and anniversary handling share the
 * pending _calendarType: a calendar marker is read first, then SetDateType turns it into a type
 * code and clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using System.IO;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
	class VCard
	{
		protected enum CalendarType
		{
			NotSpecified,
			Solar,
			Lunar,
			LunarLeap
		}

		protected enum DateType
		{
			Birthday,
			Anniversary
		}

		/// <summary>
		/// Pending calendar kind for the next date property. SetDateType(type, value) resets it to
		/// NotSpecified once it has been recorded as a type code.
		/// </summary>
		protected CalendarType _calendarType;
		/// <summary>
		/// Set when an N or FN item is applied. Only Valid reads these flags.
		/// </summary>
		protected bool _n;
		protected bool _fn;
		/// <summary>
		/// Holds every item passed to Parse, in arrival order, including items whose names SetValue
		/// does not recognise.
		/// </summary>
		public List<VCardItem> _item = new List<VCardItem>();
		public List<PhoneNumber> _phone = new List<PhoneNumber>();
		public List<Address> _addresses = new List<Address>();
		public List<EmailAddress> _email = new List<EmailAddress>();
		public List<WebURL> _url = new List<WebURL>();

		#region Property
		/// <summary>
		/// An empty card is invalid. When Version is exactly "3.0", both N and FN must have been
		/// seen. Any other version, including a null one when no VERSION line came, needs only one
		/// item.
		/// </summary>
		public bool Valid
		{
			get
			{
				if (_item.Count == 0)
					return false;
				if(this.Version == "3.0")
				{
					if (!_n || !_fn)
						return false;
				}
				return true;
			}
		}

		public Encoding Encoding
		{
			get;
			set;
		}

		public string Version
		{
			get;
			set;
		}

		public Name Name
		{
			get;
			set;
		}

		public string FormattedName
		{
			get;
			set;
		}

		public string NickName
		{
			get;
			set;
		}

		public DateTime Birthday
		{
			get;
			set;
		}

		public string BirthdayType
		{
			get;
			set;
		}

		public DateTime Anniversary
		{
			get;
			set;
		}

		public string AnniversaryType
		{
			get;
			set;
		}

		public List<PhoneNumber> Phone
		{
			get
			{
				return this._phone;
			}
			set
			{
				this._phone = value;
			}
		}

		public List<Address> Addresses
		{
			get
			{
				return this._addresses;
			}
			set
			{
				this._addresses = value;
			}
		}

		public List<EmailAddress> Email
		{
			get
			{
				return this._email;
			}
			set
			{
				this._email = value;
			}
		}

		public List<WebURL> URL
		{
			get
			{
				return this._url;
			}
			set
			{
				this._url = value;
			}
		}

		public string ImagePath
		{
			get;
			set;
		}

		public string JobTitle
		{
			get;
			set;
		}

		public string Role
		{
			get;
			set;
		}

		public Company Organization
		{
			get;
			set;
		}

		public string NoteText
		{
			get;
			set;
		}

		public string UID
		{
			get;
			set;
		}

		public string HomeURL
		{
			get;
			set;
		}

		public string WorkURL
		{
			get;
			set;
		}

		public string Manager
		{
			get;
			set;
		}

		public string AssistantName
		{
			get;
			set;
		}

		public string AssistantTel
		{
			get;
			set;
		}

		public string Spouse
		{
			get;
			set;
		}

		public string Children
		{
			get;
			set;
		}

		public List<NormalData> Messenger
		{
			get;
			set;
		}

		public string GroupID
		{
			get;
			set;
		}

		public string GroupName
		{
			get;
			set;
		}

		public string GroupType
		{
			get;
			set;
		}

		public string GroupDisplayName
		{
			get;
			set;
		}

		public List<string> GroupIDs
		{
			get;
			set;
		}
		#endregion

		/// <summary>
		/// Name starts as an all-empty Name so it is non-null before any N line. Organization and
		/// JobTitle start null because the ORG and TITLE handling test for null.
		/// </summary>
		public VCard()
		{
			_calendarType = CalendarType.NotSpecified;
			this.Organization = null;
			this.JobTitle = null;
			this.Name = new Name(String.Empty, String.Empty, String.Empty, String.Empty, String.Empty);
		}

		/// <summary>
		/// Items apply in call order. A later FN or NOTE overwrites the scalar value, while TEL,
		/// ADR, EMAIL and URL append to their lists.
		/// </summary>
		public void Parse(VCardItem item)
		{
			_item.Add(item);
			SetValue(item);
		}

		/// <summary>
		/// The item is built with v3 false, so its encoding is detected by the non-3.0 rules
		/// whatever the card's Version is.
		/// </summary>
		public void Parse(string name, string parameters, string value)
		{
			VCardItem item = new VCardItem(name, parameters, value);
			_item.Add(item);
			
			SetValue(item);
		}

		
		protected void SetValue(VCardItem item)
		{
			// The name is upper-cased here because the three-string VCardItem constructor stores
			// it as given. Names not listed set no field.
			switch (item.Name.ToUpper())
			{
				case "VERSION":
					this.Version = item.Value;
					break;
				case "N":
					this.Name = Name.Parse(item);
					_n = true;
					break;
				case "FN":
					this.FormattedName = item.ConvertedValue;
					_fn = true;
					break;
				case "NICKNAME":
				case "X-NICKNAME":
					NickName = item.ConvertedValue;
					break;
				// Only the first ORG is kept. A non-empty job title from it overwrites any
				// JobTitle set by an earlier TITLE, and it blocks later TITLE lines, which fill
				// JobTitle only while it is null.
				case "ORG":
					if (this.Organization == null)
					{
						Organization = Company.Parse(item);
						if (!String.IsNullOrEmpty(Organization.JobTitle))
							this.JobTitle = Organization.JobTitle;
					}
					break;
				case "TITLE":
					if (this.JobTitle == null)
						this.JobTitle = item.ConvertedValue;
					break;
				case "ROLE":
					this.Role = item.ConvertedValue;
					break;
				case "TEL":
				case "X-MS-TEL":
					this.Phone.Add(PhoneNumber.Parse(item));
					break;
				// Each of these lines adds its own entry, so one card can produce several
				// addresses.
				case "ADR":
				case "LABEL":				
				case "X-MS-OL-DEFAULT-POSTAL-ADDRESS":
					this.Addresses.Add(Address.Parse(item));
					break;
				case "URL":
					this._url.Add(WebURL.Parse(item));
					break;
				case "EMAIL":
				case "X-MS-IMADDRESS":
					this.Email.Add(EmailAddress.Parse(item));
					break;
				case "PHOTO":
				case "X-MS-CARDPICTURE":
					this.ImagePath = GetPhoto(item.ParametersString, item.Value);
					break;
				// Matched only so that these names set nothing; they still stay in _item.
				case "REV":
				case "X-MS-OL-DESIGN":
					break;
				// The calendar kind comes from the value suffix unless one is already pending. The
				// type code is written before the date is parsed. If parsing fails, Birthday keeps
				// its previous value.
				case "BDAY":
					{
						ReadCalendarType(item.Value);

						SetDateType(DateType.Birthday);
						DateTime tmp;
						if (TryGetBirthDay(item.Value, out tmp))
							this.Birthday = tmp;
					}
					break;
				// Sets only the calendar kind. A later BDAY or LBDAY uses it, because
				// ReadCalendarType does not overwrite a pending kind.
				case "X-BDAY-SOLATYPE":
				case "X-BDAY-SOLARTYPE":
					{
						ReadCalendarTypeForFroyoKor(item.Value);
					}
					break;
				// SetDateType writes a numeric code, and the next line then replaces it with the
				// raw value. Birthday itself is not set.
				case "LBDAY":
				{
					ReadCalendarType(item.Value);
					
					SetDateType(DateType.Birthday);
					this.BirthdayType = item.Value;	
				}
					break;
				case "ANNI":
				case "X-ANNIVERSARY":
					{
						ReadCalendarType(item.Value);
						
						SetDateType(DateType.Anniversary);
						DateTime tmp;
						if (TryGetBirthDay(item.Value, out tmp))
							this.Anniversary = tmp;
					}
					break;
				case "LANNI":
					{
						ReadCalendarType(item.Value);
						
						SetDateType(DateType.Anniversary);
						this.AnniversaryType = item.Value;
					}
					break;
				case "X-ANDROID-CUSTOM":
					ParseAndroidCustomParam(item.Value);
					break;
				case "NOTE":
					NoteText = item.ConvertedValue;
					break;
				case "UID":
					UID = item.Value;
					break;
				case "X-MS-MANAGER":
					Manager = item.ConvertedValue;
					break;
				case "X-ASSISTANT":
					SetAssistantValue(item);
					break;
				case "X-MS-ASSISTANT":
					AssistantName = item.ConvertedValue;
					break;
				case "X-SPOUSE":
				case "X-MS-SPOUSE":
					Spouse = item.ConvertedValue;
					break;
				case "X-CHILDREN":
				case "X-CHILD":
				case "X-MS-CHILD":
					Children = item.ConvertedValue;
					break;
				case "X-GTALK":
				case "X-GOOGLE-TALK":
					SetMsg(item, CommonTypeElement.TYPE.GoogleTalk);
					break;
				case "X-MSN":
					SetMsg(item, CommonTypeElement.TYPE.WindowsLive);
					break;
				case "X-AIM":
					SetMsg(item, CommonTypeElement.TYPE.AIM);
					break;
				case "X-ICQ":
					SetMsg(item, CommonTypeElement.TYPE.ICQ);
					break;
				case "X-JABBER":
					SetMsg(item, CommonTypeElement.TYPE.Jabber);
					break;
				case "X-QQ":
					SetMsg(item, CommonTypeElement.TYPE.QQ);
					break;
				case "X-SKYPE":
				case "X-SKYPE-USERNAME":
					SetMsg(item, CommonTypeElement.TYPE.Skype);
					break;
				case "X-YAHOO":
					SetMsg(item, CommonTypeElement.TYPE.Yahoo);
					break;
				case "X-GROUPID":
					GroupID = item.ConvertedValue;
					break;
				case "GT":
					GroupType = item.ConvertedValue;
					break;
				case "GN":
					GroupName = item.ConvertedValue;
					break;
				case "X-GDISPN":
					GroupDisplayName = item.ConvertedValue;
					break;
				// Ids are appended in order and the list is created on first use. Split keeps
				// empty segments, so "1,,2" adds "1", "" and "2".
				case "X-GROUP":
					foreach (string id in item.ConvertedValue.Split(new char[] { ',' }))
					{
						if (GroupIDs == null)
							GroupIDs = new List<string>();
						GroupIDs.Add(id);
					}
					break;
			}
		}
		
		/// <summary>
		/// Messenger stays null until the first instant-messaging line arrives. After that, each
		/// such line appends one entry.
		/// </summary>
		private void SetMsg(VCardItem item, CommonTypeElement.TYPE type)
		{
			if (Messenger == null)
				Messenger = new List<NormalData>();

			NormalData data = new NormalData();
			data.Type = type;
			data.Value = item.ConvertedValue;
			Messenger.Add(data);
		}

		/// <summary>
		/// A value like "A;12;34" is split at the first ';' only. The name becomes "A", and the
		/// remaining semicolons are dropped from the tel part, giving "1234". Both parts are
		/// converted with this item's settings.
		/// </summary>
		private void SetAssistantValue(VCardItem item)
		{
			if (item.Value == null)
				return;
			
			if (item.Value.Contains(";"))
			{
				string[] strs = item.Value.Split(new char[]{ ';' }, 2);
				
				this.AssistantName = VCardUtil.convertHexCode3(strs[0], item);
				this.AssistantTel = VCardUtil.convertHexCode3(strs[1].Replace(";",null), item);
			}
			else
			{
				this.AssistantName = item.ConvertedValue;
			}			
		}

		/// <summary>
		/// The parameters are not used. The method picks the first ImageN.jpg that does not yet
		/// exist, so if Image0 and Image1 exist it writes Image2.jpg. It returns that path, or an
		/// empty string on empty input, a decode or file error, or empty decoded data.
		/// </summary>
		private string GetPhoto(string parameters, string value)
		{
			if (!String.IsNullOrEmpty(value))
			{
				string dir = PimsEnvironment._appDataPath + "\\VCF";
				if (!Directory.Exists(dir))
					Directory.CreateDirectory(dir);
				string path = dir + "\\Image";

				for (int i = 0; i < Int32.MaxValue; i++)
				{
					string fn = String.Format("{0}{1}.jpg", path, i);
					if (!File.Exists(fn))
					{
						try
						{
							byte[] decoded = Convert.FromBase64String(value);
							if (decoded.Length > 0)
							{
								FileStream fs = File.Create(fn);
								fs.Write(decoded, 0, decoded.Length);
								fs.Close();

								return fn;
							}
						}
						catch
						{
							return String.Empty;
						}
						// Reached only when the decoded data is empty. The search stops instead of
						// trying the next file name.
						break;
					}
				}
			}

			return String.Empty;
		}

		/// <summary>
		/// Dashes and dots are removed and the first eight characters are parsed as yyyyMMdd. For
		/// example, "1980-05-17L" gives "19800517", which is 17 May 1980. A shorter or unparseable
		/// value throws, and the exception is caught, giving false with dateTime set to
		/// DateTime.Now.
		/// </summary>
		private bool TryGetBirthDay(string value, out DateTime dateTime)
		{
			try
			{
				dateTime = DateTime.ParseExact(value.Replace("-",null).Replace(".",null).Substring(0, 8), new string[] { "yyyyMMdd", "yyyyMMddz" }, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None);
			}
			catch
			{
				dateTime = DateTime.Now;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Acts only when nothing is pending. A trailing L or l means Lunar, Y or y means
		/// LunarLeap, and any other ending means Solar.
		/// </summary>
		protected void ReadCalendarType(string value)
		{
			if (_calendarType == CalendarType.NotSpecified)
			{
				if (value.EndsWith("L", StringComparison.OrdinalIgnoreCase))
					_calendarType = CalendarType.Lunar;
				else if (value.EndsWith("Y", StringComparison.OrdinalIgnoreCase))
					_calendarType = CalendarType.LunarLeap;
				else
					_calendarType = CalendarType.Solar;
			}
		}

		/// <summary>
		/// Unlike ReadCalendarType, this overwrites any pending kind. An integer 0 gives Lunar, any
		/// other integer gives Solar, and non-numeric text clears the pending kind.
		/// </summary>
		protected void ReadCalendarTypeForFroyoKor(string value)
		{
			int intValue;
			if (Int32.TryParse(value.Trim(), out intValue))
			{
				switch (intValue)
				{
					//1 - Solar (default)
					case 0:
						_calendarType = CalendarType.Lunar;
						break;
					default:
						_calendarType = CalendarType.Solar;
						break;
				}	
			}
			else
			{
				_calendarType = CalendarType.NotSpecified;
			}
		}

		/// <summary>
		/// After writing the code as a string, this clears the pending kind so it is not carried to
		/// the next date property.
		/// </summary>
		protected void SetDateType(DateType type, int value)
		{
			switch (type)
			{
				case DateType.Birthday:
					this.BirthdayType = value.ToString();
					break;
				case DateType.Anniversary:
					this.AnniversaryType = value.ToString();
					break;
				default:
					return;
			}

			this._calendarType = CalendarType.NotSpecified;
		}

		/// <summary>
		/// Maps Solar to 0, Lunar to 1 and LunarLeap to 2. With nothing pending, neither type field
		/// changes.
		/// </summary>
		protected void SetDateType(DateType type)
		{
			switch (this._calendarType)
			{
				case CalendarType.Solar:
					SetDateType(type, 0);
					break;
				case CalendarType.Lunar:
					SetDateType(type, 1);
					break;
				case CalendarType.LunarLeap:
					SetDateType(type, 2);
					break;
				case CalendarType.NotSpecified:
				default:
					return;
			}
		}

		/// <summary>
		/// The first ';'-separated field selects the handling and the second field carries the
		/// data. The event case does not read a calendar marker, so it uses whatever kind is
		/// pending. Any other first field is ignored.
		/// </summary>
		protected void ParseAndroidCustomParam(string value)
		{
			if (String.IsNullOrEmpty(value))
				return ;

			string[] valueStr = value.Split(new char[] { ';' });
			switch (valueStr[0])
			{
				case "vnd.android.cursor.item/contact_event":
					{
						if (valueStr.Length < 2)
							return;
						SetDateType(DateType.Anniversary);
						DateTime tmp;
						if (TryGetBirthDay(valueStr[1], out tmp))
							this.Anniversary = tmp;
					}
					break;
				case "vnd.android.cursor.item/nickname":
					{
						if (valueStr.Length < 2)
							return;
						this.NickName = valueStr[1];
					}
					break;
				default:
					return;
			}
		}
	}

	/// <summary>
	/// A single vCard property. It holds the name, the raw parameter string and an accumulated
	/// value, plus the value encoding detected from the parameters and the text encoding used by
	/// ConvertedValue.
	/// </summary>
	public class VCardItem
	{
		public enum EncodingType
		{
			None,
			QP,
			BASE64
		}

		/// <summary>
		/// Selects the 3.0 rules in Init and AppendValue: UTF-8, ENCODING=B, and backslash
		/// unescaping.
		/// </summary>
		private bool _version30;
		
		private string _name = String.Empty;
		private string _parameters = string.Empty;
		private StringBuilder _value = new StringBuilder();

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public string ParametersString
		{
			get
			{
				return _parameters;
			}
		}

		public string Value
		{
			get
			{
				return _value.ToString();
			}
		}

		public Encoding Encoding
		{
			get;
			protected set;
		}

		public bool Version30
		{
			get
			{
				return _version30;
			}
		}

		public EncodingType ValueEncoding
		{
			get;
			protected set;
		}

		/// <summary>
		/// Recomputed from the current buffer on each read, so it reflects every line appended so
		/// far.
		/// </summary>
		public string ConvertedValue
		{
			get
			{
				return VCardUtil.convertHexCode3(_value.ToString(), this);
			}
		}

		public VCardItem(string line)
		{
			SetInitValue(line);
			Init(false);
		}

		public VCardItem(string line, bool v3)
		{
			SetInitValue(line);
			Init(v3);
		}

		public VCardItem(string name, string parameters, string value)
		{
			SetInitValue(name, parameters, value);
			Init(false);
		}

		public VCardItem(string name, string parameters, string value, bool v3)
		{
			SetInitValue(name, parameters, value);
			Init(v3);
		}

		/// <summary>
		/// For example, "TEL;TYPE=CELL:123" gives name "TEL", parameters "TYPE=CELL" and value
		/// "123". With no ':' or a ':' at index 0, all three stay empty. If the name part starts
		/// with ';', only the value is set.
		/// </summary>
		protected void SetInitValue(string line)
		{
			int idx = line.IndexOf(":");
			if (idx > 0)
			{
				StringBuilder strLine = new StringBuilder(line);

				// Appends the whole line and then removes everything up to and including the first
				// ':'.
				if (idx < strLine.Length - 1)
					_value.Append(strLine.ToString()).Remove(0, idx + 1);

				strLine.Remove(idx, strLine.Length - idx);

				idx = strLine.ToString().IndexOf(';');
				if (idx != 0)
				{
					if (idx != -1)
					{
						if (idx < strLine.Length - 1)
							_parameters = strLine.ToString().Substring(idx + 1);

						strLine.Remove(idx, strLine.Length - idx);
					}

					_name = strLine.ToString().Trim().ToUpper();
				}
			}
		}

		protected void SetInitValue(string name, string parameters, string value)
		{
			_name = name;
			_parameters = parameters;
			_value.Append(value);
		}

		/// <summary>
		/// Parameters are upper-cased, stripped of spaces and scanned one ';'-separated piece at a
		/// time, and the first matching piece decides the encoding. On the 3.0 path, ENCODING=B
		/// returns early, so base64 values skip SetV30Value unescaping.
		/// </summary>
		protected void Init(bool v3)
		{
			_version30 = v3;

			if (_version30)
			{
				Encoding = Encoding.UTF8;

				if (_parameters.Length > 0)
				{
					// Encoding
					StringBuilder parameter = new StringBuilder(_parameters.ToUpper());
					parameter.Replace(" ", null);

					string param = null;
					while (parameter.Length > 0)
					{
						int idx = parameter.ToString().IndexOf(';');

						if (idx == -1)
						{
							param = parameter.ToString();
							parameter.Length = 0;
						}
						else if (idx == 0)
						{
							param = string.Empty;
							parameter.Remove(0, 1);
						}
						else
						{
							param = parameter.ToString(0, idx);
							parameter.Remove(0, idx + 1);
						}

						switch (param)
						{
							case "ENCODING=B":
								this.ValueEncoding = EncodingType.BASE64;
								return;
						}
					}
				}

				this.ValueEncoding = EncodingType.None;

				SetV30Value();
			}
			else
			{
				Encoding = _version30 ? Encoding.UTF8 : VCardUtil.GetSpecificEncoding(_parameters);

				if (_parameters.Length > 0)
				{
					// Encoding
					StringBuilder parameter = new StringBuilder(_parameters.ToUpper());
					parameter.Replace(" ", null);

					string param = null;
					while (parameter.Length > 0)
					{
						int idx = parameter.ToString().IndexOf(';');

						if (idx == -1)
						{
							param = parameter.ToString();
							parameter.Length = 0;
						}
						else if (idx == 0)
						{
							param = string.Empty;
							parameter.Remove(0, 1);
						}
						else
						{
							param = parameter.ToString(0, idx);
							parameter.Remove(0, idx + 1);
						}

						switch (param)
						{
							case "QUOTED-PRINTABLE":
							case "ENCODING=QUOTED-PRINTABLE":
								this.ValueEncoding = EncodingType.QP;
								// A trailing '=' is a quoted-printable soft line break. It is
								// removed so the next continuation line joins directly.
								if (_value.ToString().EndsWith("="))
									_value.Remove(_value.Length-1, 1);
								return;
							case "BASE64":
							case "ENCODING=BASE64":
								this.ValueEncoding = EncodingType.BASE64;
								return;
						}
					}
				}

				this.ValueEncoding = EncodingType.None;
			}
		}

		/// <summary>
		/// Rebuilds the property line with a folded value. ConvertHexaCode returns the parameters
		/// unchanged.
		/// </summary>
		internal string ToItemString()
		{
			if (_parameters.Length == 0)
				return string.Format("{0}:{1}", _name, FoldData());
			else
				return string.Format("{0};{1}:{2}", _name, ConvertHexaCode(_parameters), FoldData());
		}
		
		public string ConvertHexaCode(string value)
		{
			return value;
		}

		/// <summary>
		/// Values of 76 characters or fewer, and quoted-printable values, are returned unchanged.
		/// </summary>
		public string FoldData()
		{
			int i = 0;
			int idx = 0;
			int pad = 0;
			int prev = 0;
			int space = -1;
			StringBuilder sb = null;

			switch (ValueEncoding)
			{
				case EncodingType.BASE64:
					// Breaks are inserted every 76 characters counted from the start. The
					// insertions run from the end backwards so earlier positions stay valid. For
					// length 200: pad is 48 and prev is 152, so breaks go at 152 and then 76,
					// giving chunks of 76, 76 and 48.
					if (_value.Length > 76)
					{
						sb = new StringBuilder(_value.ToString(), _value.Capacity + (_value.Capacity * 8 / 76));
						pad = _value.Length % 76;
						prev = (pad == 0) ? _value.Length - 76 : _value.Length - pad;
						for (i = prev; i > 0; i -= 76)
							sb.Insert(i, "\r\n\t");
						return sb.ToString();
					}
					break;
				case EncodingType.None:
				default:
					if (_value.Length > 76)
					{
						sb = new StringBuilder();
						for (i = 0; i < _value.Length; i++)
						{
							if (_value[i] == '\t' || _value[i] == ' ')
								space = i;

							if (i == (_value.Length - 1))
							{
								sb.Append(_value.ToString().Substring(idx));
								continue;
							}

							// The line is cut at the last space or tab inside the 76-character
							// window, or at i if there is none. The whitespace character then
							// begins the next chunk, after the inserted "\r\n\t".
							if ((i - idx) >= 76)
							{
								if (space == -1)
									space = i;
								sb.Append(_value.ToString().Substring(idx, (space - idx))).Append("\r\n\t");
								i = space;
								space = -1;
								idx = i;
							}
						}
						return sb.ToString();
					}
					break;
				case EncodingType.QP:
					break;
			}

			return _value.ToString();
		}

		/// <summary>
		/// Adds a continuation line to the value. Quoted-printable lines join directly, with one
		/// '=' dropped from a leading "==" and a trailing soft break removed. Base64 lines join
		/// with no separator after one leading space or tab is dropped. Plain values get a line
		/// break first.
		/// </summary>
		public void AppendValue(string value)
		{
			if (String.IsNullOrEmpty(value))
				return;
			
			switch (ValueEncoding)
			{
				case EncodingType.QP:
					_value.Append((value.Length > 2 && value.StartsWith("==")) ? value.Substring(1) : value);
					if (_value.ToString().EndsWith("="))
						_value.Remove(_value.Length -1, 1);
					break;
				case EncodingType.BASE64:
					if (value.Length == 1 && (value == " " || value == "\t"))
					{
					}
					else
						_value.Append((value.StartsWith(" ") || value.StartsWith("\t")) ? value.Substring(1) : value);
					break;
				case EncodingType.None:
				default:
					// The line break is added even when the continuation line holds only one
					// whitespace character and nothing else is appended.
					_value.AppendLine();

					if (value.Length == 1 && (value == " " || value == "\t"))
					{
					}
					else
						_value.Append((value.StartsWith(" ") || value.StartsWith("\t")) ? value.Substring(1) : value);
					
					// Unescaping runs again over the whole buffer, so escapes that were split
					// across lines are handled once joined.
					if (_version30)
						SetV30Value();

					break;
			}
		}

		/// <summary>
		/// \n and \N become CRLF and \, becomes a comma. \; also becomes a comma, so "a\;b" reads
		/// "a,b".
		/// </summary>
		protected void SetV30Value()
		{
			_value.Replace("\\n", "\r\n");
			_value.Replace("\\N", "\r\n");
			_value.Replace("\\,", ",");
			_value.Replace("\\;", ",");
		}
	}
}
