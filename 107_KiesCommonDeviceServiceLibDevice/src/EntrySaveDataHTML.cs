/*
 * Turns an EntrySaveData backup into a model for an HTML view of messages. Init on the outer class
 * sets which folders to show and walks MessageList. It drops MMS when asked and ignores messages
 * in folders it does not list, and counts each kept message per folder. It then matches the
 * message's numbers against the phonebook list and builds a MessageHTML for it. MessageHTML.Init
 * turns dates, parties and content into display strings. For MMS it copies each existing media
 * file into contentCopyFolder under a free name, records a relative link and deletes the source.
 * Finally every folder that received messages is marked as shown.
 */
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.Metadata;
using Kies.Common.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
	public class EntrySaveDataHTML : IDisposable
	{
		/// <summary>
		/// One MMS attachment as displayed: the original file name, the relative link built by
		/// MessageHTML.Init, and the media kind. The default constructor gives NotSupport and empty
		/// strings.
		/// </summary>
		public class AttachContent
		{
			public MediaType ContentType
			{
				get;
				set;
			}

			public string DisplayName
			{
				get;
				set;
			}

			public string Path
			{
				get;
				set;
			}

			public AttachContent()
			{
				this.ContentType = MediaType.NotSupport;
				this.DisplayName = string.Empty;
				this.Path = string.Empty;
			}

			public AttachContent(string name, string path, MediaType type)
			{
				this.DisplayName = name;
				this.Path = path;
				this.ContentType = type;
			}
		}

		/// <summary>
		/// A display name and phone number pair for one sender or receiver line.
		/// </summary>
		public class SimplePhonebook
		{
			public string Name
			{
				get;
				set;
			}

			public string PhoneNumber
			{
				get;
				set;
			}

			public SimplePhonebook()
			{
				this.Name = string.Empty;
				this.PhoneNumber = string.Empty;
			}

			public SimplePhonebook(string name, string num)
			{
				this.Name = name;
				this.PhoneNumber = num;
			}
		}

		/// <summary>
		/// Display form of one message. The constructor gives empty lists, the current time and
		/// folder NONE until Init fills them.
		/// </summary>
		public class MessageHTML
		{
			public List<EntrySaveDataHTML.SimplePhonebook> SenderReceivers
			{
				get;
				set;
			}

			public string CreateTime
			{
				get;
				set;
			}

			public FolderType Folder
			{
				get;
				set;
			}

			public string Content
			{
				get;
				set;
			}

			public bool IsMMS
			{
				get;
				set;
			}

			public List<EntrySaveDataHTML.AttachContent> AttatchedFilePathList
			{
				get;
				set;
			}

			public MessageHTML()
			{
				this.SenderReceivers = new List<EntrySaveDataHTML.SimplePhonebook>();
				this.CreateTime = System.DateTime.Now.ToString();
				this.Folder = FolderType.NONE;
				this.Content = string.Empty;
				this.IsMMS = false;
				this.AttatchedFilePathList = new List<EntrySaveDataHTML.AttachContent>();
			}

			/// <summary>
			/// A null info leaves the constructor defaults in place.
			/// </summary>
			public void Init(IMessageInfo info, string contentCopyFolder)
			{
				if (info == null)
				{
					return;
				}
				this.IsMMS = false;
				System.DateTime createDate = info.CreateDate;
				// Only SMS dates get the local zone's base UTC offset added. BaseUtcOffset ignores
				// daylight saving, so no seasonal shift is applied. Other message types keep
				// CreateDate as stored.
				if (info.MessageType == "SMS")
				{
					createDate += System.TimeZoneInfo.Local.BaseUtcOffset;
				}
				this.CreateTime = createDate.ToString();
				this.Folder = info.Folder;
				if (info.Content != null)
				{
					this.Content = info.Content.ToString();
				}
				// Inbox messages, including those whose original folder was the inbox, list only
				// the sender, and only when a SenderPhoneBook was set by PhonebookDataRefresh.
				if (this.Folder == FolderType.INBOX || info.OriginalFolder == FolderType.INBOX)
				{
					if (info.SenderPhoneBook != null)
					{
						this.SenderReceivers.Add(new EntrySaveDataHTML.SimplePhonebook(PhonebookItemHelper.ComposeDisplayNameFromName(info.SenderPhoneBook), info.Sender));
					}
				}
				else if (this.Folder == FolderType.MYFOLDER && (FolderType.NONE == info.OriginalFolder || FolderType.MYFOLDER == info.OriginalFolder))
				{
					// A MYFOLDER message that was not moved from another folder shows both its
					// sender and its receivers; a blank sender or receiver number is left out.
					if (info.SenderPhoneBook != null && !string.IsNullOrEmpty(info.Sender))
					{
						this.SenderReceivers.Add(new EntrySaveDataHTML.SimplePhonebook(PhonebookItemHelper.ComposeDisplayNameFromName(info.SenderPhoneBook), info.Sender));
					}
					if (info.ReceiverPhonebooks != null)
					{
						for (int receiverIndex = 0; receiverIndex < info.ReceiverPhonebooks.Count; receiverIndex++)
						{
							PhonebookItem receiverPhonebook = info.ReceiverPhonebooks[receiverIndex];
							// Receivers is read at the same index as ReceiverPhonebooks, which
							// PhonebookDataRefresh fills with one entry per receiver in the same
							// order.
							if (!string.IsNullOrEmpty(info.Receivers[receiverIndex]))
							{
								this.SenderReceivers.Add(new EntrySaveDataHTML.SimplePhonebook(PhonebookItemHelper.ComposeDisplayNameFromName(receiverPhonebook), info.Receivers[receiverIndex]));
							}
						}
					}
				}
				else if (info.ReceiverPhonebooks != null)
				{
					// Any other folder lists every receiver, without skipping blank numbers.
					for (int receiverIndex = 0; receiverIndex < info.ReceiverPhonebooks.Count; receiverIndex++)
					{
						PhonebookItem receiverPhonebook = info.ReceiverPhonebooks[receiverIndex];
						this.SenderReceivers.Add(new EntrySaveDataHTML.SimplePhonebook(PhonebookItemHelper.ComposeDisplayNameFromName(receiverPhonebook), info.Receivers[receiverIndex]));
					}
				}
				if (info is MessageMMSInfo)
				{
					MessageMMSInfo messageMMSInfo = info as MessageMMSInfo;
					this.IsMMS = true;
					// An MMS with no content keeps IsMMS true, gets no attachments, and its media
					// list is not cleared.
					if (messageMMSInfo.Content == null)
					{
						return;
					}
					FileFormat fileFormat = new FileFormat();
					foreach (string mediaFile in messageMMSInfo.Content.AllMediaFileList)
					{
						FileInfo fileInfo = new FileInfo(mediaFile);
						if (fileInfo.Exists)
						{
							try
							{
								// How many trailing path parts the link keeps: the file name and
								// the two folders above it.
								int relativeDepth = 3;
								if (!Directory.Exists(contentCopyFolder))
								{
									Directory.CreateDirectory(contentCopyFolder);
								}
								// Finds a free target name by trying base, base(1), base(2) and so
								// on. E.g. if pic.jpg and pic(1).jpg already exist, the copy
								// becomes pic(2).jpg; the int.MaxValue check stops suffix++ from
								// overflowing.
								int suffix = 0;
								// Removes the extension at its last occurrence in the name, e.g.
								// a.b.jpg gives a.b.
								string baseName = fileInfo.Name.Remove(fileInfo.Name.LastIndexOf(fileInfo.Extension), fileInfo.Extension.Length);
								while (System.IO.File.Exists(contentCopyFolder + "\\" + baseName + ((suffix == 0) ? "" : ("(" + suffix + ")")) + fileInfo.Extension))
								{
									if (suffix >= int.MaxValue)
									{
										break;
									}
									suffix++;
								}
								string targetPath = contentCopyFolder + "\\" + baseName + ((suffix == 0) ? "" : ("(" + suffix + ")")) + fileInfo.Extension;
								System.IO.File.Copy(mediaFile, targetPath, true);
								string relativePath = string.Empty;
								string[] pathParts = targetPath.Split(new char[]
								{
									'\\'
								});
								// Builds the link from the end of targetPath. E.g.
								// C:\out\data\media\pic.jpg splits into 5 parts, and the loop adds
								// pic.jpg, then media, then data; at that point 5-2=3 reaches
								// relativeDepth, giving ./data/media/pic.jpg. A path with fewer
								// parts ends the loop without the leading dot, e.g. C:\a\b.jpg
								// gives /a/b.jpg.
								for (int i = pathParts.Length - 1; i > 0; i--)
								{
									relativePath = "/" + pathParts[i] + relativePath;
									if (pathParts.Length - i >= relativeDepth)
									{
										relativePath = "." + relativePath;
										break;
									}
								}
								// Flags are tested in the order audio, image, video, so a file
								// with several flags takes the first match; a file with none stays
								// NotSupport.
								MediaType contentType = MediaType.NotSupport;
								Kies.Interface.Multimedia.EMediaType eMediaType = fileFormat.RetrieveFileMediaType(mediaFile);
								if ((eMediaType & Kies.Interface.Multimedia.EMediaType.AudioFile) == Kies.Interface.Multimedia.EMediaType.AudioFile)
								{
									contentType = MediaType.Sound;
								}
								else if ((eMediaType & Kies.Interface.Multimedia.EMediaType.ImageFile) == Kies.Interface.Multimedia.EMediaType.ImageFile)
								{
									contentType = MediaType.Image;
								}
								else if ((eMediaType & Kies.Interface.Multimedia.EMediaType.VideoFile) == Kies.Interface.Multimedia.EMediaType.VideoFile)
								{
									contentType = MediaType.Video;
								}
								this.AttatchedFilePathList.Add(new EntrySaveDataHTML.AttachContent(fileInfo.Name, relativePath, contentType));
								// The source is deleted only after the copy and the list entry
								// succeed. An exception anywhere in this block is logged and the
								// loop moves on to the next file.
								System.IO.File.Delete(mediaFile);
							}
							catch (System.Exception ex)
							{
								OBRARENLogger.Log(string.Format("[{0} : {1}]", "MMS Copy FAILED", ex.Message), 3);
							}
						}
					}
					// The media list is emptied afterwards, including entries for files that were
					// missing or failed to copy.
					messageMMSInfo.Content.AllMediaFileList.Clear();
				}
			}
		}

		public string DeviceName
		{
			get;
			set;
		}

		public int InboxCount
		{
			get;
			set;
		}

		public int SentCount
		{
			get;
			set;
		}

		public int DraftCount
		{
			get;
			set;
		}

		public int ReservedCount
		{
			get;
			set;
		}

		public int OutboxCount
		{
			get;
			set;
		}

		public int MyFolderCount
		{
			get;
			set;
		}

		public bool SupportInbox
		{
			get;
			set;
		}

		public bool SupportSent
		{
			get;
			set;
		}

		public bool SupportDraft
		{
			get;
			set;
		}

		public bool SupportReserved
		{
			get;
			set;
		}

		public bool SupportOutbox
		{
			get;
			set;
		}

		public bool SupportMyfolder
		{
			get;
			set;
		}

		public string DeviceNumber
		{
			get;
			set;
		}

		public string CreateDate
		{
			get;
			set;
		}

		public ObservableCollection<EntrySaveDataHTML.MessageHTML> Messages
		{
			get;
			set;
		}

		/// <summary>
		/// CreateDate is the local short date at the moment of construction.
		/// </summary>
		public EntrySaveDataHTML()
		{
			this.DeviceName = string.Empty;
			this.DeviceNumber = string.Empty;
			this.CreateDate = System.DateTime.Now.ToShortDateString();
			this.Messages = new ObservableCollection<EntrySaveDataHTML.MessageHTML>();
		}

		/// <summary>
		/// Messages is added to and never reset here, so calling Init twice on one instance adds
		/// each message twice.
		/// </summary>
		public void Init(EntrySaveData orgData, bool isContainMMS, string contentCopyFolder)
		{
			if (orgData.BoxSupport != null)
			{
				this.SupportInbox = orgData.BoxSupport.IsInboxSupport;
				this.SupportSent = orgData.BoxSupport.IsSentboxSupport;
				this.SupportDraft = orgData.BoxSupport.IsDraftboxSupport;
				this.SupportReserved = orgData.BoxSupport.IsReservedboxSupport;
				this.SupportOutbox = orgData.BoxSupport.IsOutboxSupport;
				this.SupportMyfolder = orgData.BoxSupport.IsMyfolderSupport;
			}
			else
			{
				// Without BoxSupport, only the inbox and sent folders start out shown.
				this.SupportInbox = true;
				this.SupportSent = true;
				this.SupportDraft = false;
				this.SupportReserved = false;
				this.SupportOutbox = false;
				this.SupportMyfolder = false;
			}
			this.InboxCount = 0;
			this.SentCount = 0;
			this.DraftCount = 0;
			this.ReservedCount = 0;
			this.OutboxCount = 0;
			this.MyFolderCount = 0;
			// With no MessageList, the method returns with the folder flags set, all counts at
			// zero, and DeviceName and DeviceNumber still empty.
			if (orgData == null || orgData.MessageList == null)
			{
				return;
			}
			this.DeviceName = orgData.ModelName;
			this.DeviceNumber = orgData.PhoneNumber;
			foreach (IMessageInfo message in orgData.MessageList)
			{
				// MMS messages are kept only when isContainMMS is true.
				if (isContainMMS || !(message is MessageMMSInfo))
				{
					switch (message.Folder)
					{
					case FolderType.INBOX:
						this.InboxCount++;
						break;
					case FolderType.SENT:
						this.SentCount++;
						break;
					case FolderType.RESERVED:
						this.ReservedCount++;
						break;
					case FolderType.DRAFT:
						this.DraftCount++;
						break;
					case FolderType.OUTBOX:
						this.OutboxCount++;
						break;
					case FolderType.MYFOLDER:
						this.MyFolderCount++;
						break;
					// continue skips a message in any other folder: it is not counted, looked up
					// or added.
					default:
						continue;
					}
					// The lookup must run before MessageHTML.Init, which reads the SenderPhoneBook
					// and ReceiverPhonebooks set here.
					this.PhonebookDataRefresh(message, orgData.PhonebookList);
					EntrySaveDataHTML.MessageHTML messageHTML = new EntrySaveDataHTML.MessageHTML();
					messageHTML.Init(message, contentCopyFolder);
					this.Messages.Add(messageHTML);
				}
			}
			// A folder that holds messages is shown even when BoxSupport marked it unsupported.
			if (this.InboxCount > 0)
			{
				this.SupportInbox = true;
			}
			if (this.SentCount > 0)
			{
				this.SupportSent = true;
			}
			if (this.DraftCount > 0)
			{
				this.SupportDraft = true;
			}
			if (this.ReservedCount > 0)
			{
				this.SupportReserved = true;
			}
			if (this.OutboxCount > 0)
			{
				this.SupportOutbox = true;
			}
			if (this.MyFolderCount > 0)
			{
				this.SupportMyfolder = true;
			}
		}

		/// <summary>
		/// Sets the message's SenderPhoneBook, ReceiverPhonebooks or both from phonebookList, using
		/// the same three folder cases MessageHTML.Init uses to choose which parties to show.
		/// Numbers beginning with "+" or "00" are compared by trailing digits in
		/// IsSameInternationalPhoneNumber. Other numbers must equal a phonebook number exactly once
		/// the message number is trimmed. The first matching contact wins, and no match gives an
		/// empty PhonebookItem.
		/// </summary>
		private void PhonebookDataRefresh(IMessageInfo info, ObservableCollection<PhonebookItem> phonebookList)
		{
			string region = RegistryManager.Region;
			if (info.Folder == FolderType.INBOX || info.OriginalFolder == FolderType.INBOX)
			{
				info.SenderPhoneBook = null;
				bool senderFound = false;
				foreach (PhonebookItem phonebook in phonebookList)
				{
					foreach (TelNumbers telNumber in phonebook.TelNum)
					{
						// The prefix test runs on the untrimmed Sender, so a number with a leading
						// space takes the exact-match path.
						if (info.Sender.IndexOf("+") == 0 || info.Sender.IndexOf("00") == 0)
						{
							if (this.IsSameInternationalPhoneNumber(region, telNumber.Value, info.Sender.Trim()))
							{
								senderFound = true;
								break;
							}
						}
						else if (!string.IsNullOrEmpty(telNumber.Value) && telNumber.Value == info.Sender.Trim())
						{
							senderFound = true;
							break;
						}
					}
					if (senderFound)
					{
						info.SenderPhoneBook = phonebook;
						break;
					}
				}
				if (!senderFound)
				{
					info.SenderPhoneBook = new PhonebookItem();
				}
			}
			else if (info.Folder == FolderType.MYFOLDER && (FolderType.NONE == info.OriginalFolder || FolderType.MYFOLDER == info.OriginalFolder))
			{
				info.SenderPhoneBook = null;
				bool senderFound = false;
				foreach (PhonebookItem phonebook in phonebookList)
				{
					foreach (TelNumbers telNumber in phonebook.TelNum)
					{
						if (info.Sender.IndexOf("+") == 0 || info.Sender.IndexOf("00") == 0)
						{
							if (this.IsSameInternationalPhoneNumber(region, telNumber.Value, info.Sender.Trim()))
							{
								senderFound = true;
								break;
							}
						}
						else if (!string.IsNullOrEmpty(telNumber.Value) && telNumber.Value == info.Sender.Trim())
						{
							senderFound = true;
							break;
						}
					}
					if (senderFound)
					{
						info.SenderPhoneBook = phonebook;
						break;
					}
				}
				if (!senderFound)
				{
					info.SenderPhoneBook = new PhonebookItem();
				}
				// One entry per receiver, in Receivers order, so MessageHTML.Init can pair them by
				// index.
				info.ReceiverPhonebooks = new List<PhonebookItem>();
				bool noReceivers = true;
				foreach (string receiver in info.Receivers)
				{
					noReceivers = false;
					bool receiverFound = false;
					foreach (PhonebookItem phonebook in phonebookList)
					{
						bool numberMatched = false;
						foreach (TelNumbers telNumber in phonebook.TelNum)
						{
							if (receiver.IndexOf("+") == 0 || receiver.IndexOf("00") == 0)
							{
								if (this.IsSameInternationalPhoneNumber(region, telNumber.Value, receiver.Trim()))
								{
									numberMatched = true;
									break;
								}
							}
							else if (!string.IsNullOrEmpty(telNumber.Value) && telNumber.Value == receiver.Trim())
							{
								numberMatched = true;
								break;
							}
						}
						if (numberMatched)
						{
							info.ReceiverPhonebooks.Add(phonebook);
							receiverFound = true;
							break;
						}
					}
					if (!receiverFound)
					{
						info.ReceiverPhonebooks.Add(new PhonebookItem());
					}
				}
				if (noReceivers)
				{
					info.ReceiverPhonebooks.Clear();
				}
			}
			else
			{
				// Sent, draft, reserved and outbox messages resolve only receivers;
				// SenderPhoneBook is left as it was.
				info.ReceiverPhonebooks = new List<PhonebookItem>();
				bool noReceivers = true;
				foreach (string receiver in info.Receivers)
				{
					noReceivers = false;
					bool receiverFound = false;
					foreach (PhonebookItem phonebook in phonebookList)
					{
						bool numberMatched = false;
						foreach (TelNumbers telNumber in phonebook.TelNum)
						{
							if (receiver.IndexOf("+") == 0 || receiver.IndexOf("00") == 0)
							{
								if (this.IsSameInternationalPhoneNumber(region, telNumber.Value, receiver.Trim()))
								{
									numberMatched = true;
									break;
								}
							}
							else if (!string.IsNullOrEmpty(telNumber.Value) && telNumber.Value == receiver.Trim())
							{
								numberMatched = true;
								break;
							}
						}
						if (numberMatched)
						{
							info.ReceiverPhonebooks.Add(phonebook);
							receiverFound = true;
							break;
						}
					}
					if (!receiverFound)
					{
						info.ReceiverPhonebooks.Add(new PhonebookItem());
					}
				}
				if (noReceivers)
				{
					info.ReceiverPhonebooks.Clear();
				}
			}
		}

		/// <summary>
		/// Compares the last compareLength characters of both numbers. The length is chosen by
		/// region code, with 8 for any region not listed. E.g. in the default case "+99123456789"
		/// and "0123456789" both end in "23456789", so the result is true. An empty number, or one
		/// shorter than the length, gives false.
		/// </summary>
		private bool IsSameInternationalPhoneNumber(string strRegion, string pbNum, string messageNum)
		{
			if (string.IsNullOrEmpty(pbNum) || string.IsNullOrEmpty(messageNum))
			{
				return false;
			}
			int compareLength;
			switch (strRegion)
			{
			case "DE":
			case "IN":
				compareLength = 10;
				break;
			case "HR":
			case "HU":
			case "RU":
			case "UA":
				compareLength = 7;
				break;
			case "TR":
			case "TW":
				compareLength = 9;
				break;
			case "CN":
				compareLength = 11;
				break;
			default:
				compareLength = 8;
				break;
			}
			if (pbNum.Length < compareLength || messageNum.Length < compareLength)
			{
				return false;
			}
			if (pbNum.Substring(pbNum.Length - compareLength, compareLength) == messageNum.Substring(messageNum.Length - compareLength, compareLength))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Empties Messages and then sets it to null.
		/// </summary>
		public void Dispose()
		{
			this.Messages.Clear();
			this.Messages = null;
		}
	}
}
