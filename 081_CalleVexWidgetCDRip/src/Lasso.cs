/*
 * Looks up album metadata for the disc in a drive and copies it into a RippingAlbum, using state
 * held in static fields. GetAlbumInfoFromDB calls GetAMGInfo, which initializes the device id only
 * while IsAMG is false, authenticates the shared engine and calls GetAlbum. GetAlbum reads the
 * disc TOC and runs Lookup, storing the TOC and the responses in currentCdToc and
 * currentAlbumResponses, and the responses are then copied to _AMG. Only the first response is
 * merged into the ripping items, matching each item to a track by track number. Lookup failures
 * are reported to the user through a message box queued on the UI dispatcher.
 */
using System;
using AMG.Lasso;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Management;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;

namespace CalleVex.Widget.CDRip
{
	public class Lasso
	{
		/// <summary>
		/// Gets or sets the 'Lasso' engine to use for the lookup request.
		/// </summary>
		public static Engine _lassoEngine = new Engine();

		/// <summary>
		/// Overwritten only when Lookup returns, so after a TimeoutException it keeps the earlier
		/// lookup's value, and GetAlbum returns that value.
		/// </summary>
		private static IList<AlbumResponse> currentAlbumResponses = null;
		/// <summary>
		/// current TOC information
		/// </summary>
		public static CdToc currentCdToc = null;

		/// <summary>
		/// current album information
		/// </summary>
		public static Album currentAlbum = null;

		/// <summary>
		/// track information. use RE RM and ART
		/// </summary>
		public static AlbumTracks currentAlbumTracks = null;
		
		/// <summary>
		/// Caps the responses requested by GetAlbum, although GetAlbumInfoFromDB reads only the
		/// first one.
		/// </summary>
		private static int _maxReponse = 100;
		/// <summary>
		/// device MAC
		/// </summary>
		public static string _mac = "";
		/// <summary>
		/// local culture
		/// </summary>
		public static string _location = "";
		/// <summary>
		/// checked Amg Service
		/// </summary>
		private static bool IsAMG = false;
		/// <summary>
		/// Gets the list of Response from Amg.
		/// </summary>
		public static IList<AlbumResponse> _AMG = null;

		[DllImport("wininet.dll")]
		private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);
		public static bool IsConnectedToInternet()
		{
			int Desc;
			// The connection description flags written to Desc are discarded, so only the boolean
			// result is returned.
			return InternetGetConnectedState(out Desc, 0);
		}

		/// <summary>
		/// Sets authentication parameters in the 'Lasso' engine.
		/// </summary>
		public static void Authenticate()
		{
			// Runs before every lookup in GetAMGInfo, so these engine settings are reapplied each
			// time.
			_lassoEngine.ServiceAccessKey = AMGInfo.GetServiceAccessKey();
			_lassoEngine.ServerUri = new Uri(AMGInfo.GetAMGServerUrl());
			_lassoEngine.Timeout = 10000;
			_lassoEngine.UserId = "YOUR_USER_ID";
		}

		public static void RecognizeCdFromMedia(string mediaLocation, int maxResponses)
		{
			// Retrieve a TOC from media, and send a request to Amg
			CdToc cdToc = CdToc.Generate(mediaLocation);
			RecognizeCdFromCdToc(cdToc, maxResponses);
		}

		/// <summary>
		/// TimeoutException is only traced and swallowed, while other exceptions reach the caller,
		/// where GetAMGInfo catches them.
		/// </summary>
		public static void RecognizeCdFromCdToc(CdToc cdToc, int maxResponses)
		{    
			try
			{
				AlbumRequest AlbumRequestByCdToc = new AlbumRequest();
				AlbumRequestByCdToc.CdToc = cdToc;
				AlbumRequestByCdToc.Language = Res.Culture;

				IList<AlbumResponse> response = _lassoEngine.Lookup(AlbumRequestByCdToc, maxResponses);

				currentCdToc = cdToc;
				currentAlbumResponses = response;
			}
			catch (TimeoutException ex)
			{
				Trace.WriteLine(ex.Message + "\r\n" + ex.StackTrace);
			}
		}

		public static IList<AlbumResponse> GetAlbum(string drive)
		{
			RecognizeCdFromMedia(drive.Trim(), _maxReponse);

			return currentAlbumResponses;
		}

		public static void InitializeAMG()
		{
			try
			{
				// Get MAC address
				ManagementObjectSearcher SearchMAC = new ManagementObjectSearcher("SELECT MACAddress FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled='TRUE'");
				ManagementObjectCollection moCollection = SearchMAC.Get();
				string macValue = string.Empty;
				// Only the first IP-enabled adapter is read, and an empty result is left as an
				// empty string when there is none.
				foreach (ManagementObject mo in moCollection)
				{
					macValue = mo["MACAddress"].ToString();
					break;
				}
				// The device id is the culture LCID as four upper-case hex digits followed by six
				// MAC groups without colons, e.g. LCID 1033 and 00:1A:2B:3C:4D:5E give
				// 0409001A2B3C4D5E.
				_lassoEngine.DeviceId = Res.Culture.LCID.ToString("X4");
				string[] mac = macValue.Split(':');
				// With an empty macValue, Split returns one element, so mac[1] throws and the
				// catch below sets the UNKNOWN_ADDR id.
				for (int i = 0; i < 6; i++)
				{
					_lassoEngine.DeviceId += mac[i];
				}

				// Once true, GetAMGInfo skips initialization. After the fallback it stays false,
				// so each later lookup retries reading the MAC.
				IsAMG = true;
			}
			catch (System.Exception)
			{
				_lassoEngine.DeviceId = Res.Culture.LCID.ToString("X4");
				_lassoEngine.DeviceId += "UNKNOWN_ADDR";
				IsAMG = false;
			}
		}

		public static void UninitializeAMG()
		{
			if (_AMG != null)
			{
				// Empties the list but keeps the reference, so _AMG is non-null and has a Count of
				// zero afterwards.
				_AMG.Clear();
			}
		}

		private static bool GetAMGInfo(string drive)
		{
			// Becomes true whenever GetAlbum returns, even if the responses are null or empty, so
			// the caller still has to check _AMG.
			bool re = false;

			try
			{
				if (!IsAMG)
				{
					InitializeAMG();
				}
				Authenticate();
				_AMG = GetAlbum(drive);
				re = true;
			}
			catch (AMG.Lasso.CommunicationException)
			{
				string msg = Res.CDR_NotConnected_Internet;

				// BeginInvoke queues the popup on the UI thread at idle priority and returns
				// without waiting, and each catch branch shows the same not-connected message.
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action( () =>
				{
					WidgetEventAgent.MessageBoxPopup(CDRipWidget.GetMainView(), TypedMessagePanel.MessageType.Alert, msg, Res.CDR_MainTitle, MessageBoxOption.SINGLE_CONFIRM);
				}));
			}
			catch (AMG.Lasso.UnexpectedErrorException)
			{
				string msg = Res.CDR_NotConnected_Internet;

				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
				{
					WidgetEventAgent.MessageBoxPopup(CDRipWidget.GetMainView(), TypedMessagePanel.MessageType.Alert, msg, Res.CDR_MainTitle, MessageBoxOption.SINGLE_CONFIRM);
				}));
			}
			catch (System.Exception)
			{
				string msg = Res.CDR_NotConnected_Internet;

				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
				{
					WidgetEventAgent.MessageBoxPopup(CDRipWidget.GetMainView(), TypedMessagePanel.MessageType.Alert, msg, Res.CDR_MainTitle, MessageBoxOption.SINGLE_CONFIRM);
				}));
			}

			return re;
		}

		/// <summary>
		/// Removes the nine characters that Windows forbids in file names and sets isValid to false
		/// if any were present, e.g. "AC/DC: Live?" becomes "ACDC Live".
		/// </summary>
		private static string CheckillegalCharacter(string strSource, ref bool isValid)
		{
			bool result = true;
			string rValue = string.Empty;
			if (strSource.Contains("/") || strSource.Contains("\\") || strSource.Contains("?") ||
				strSource.Contains(":") || strSource.Contains("*") || strSource.Contains("<") ||
				strSource.Contains(">") || strSource.Contains("|") || strSource.Contains("\""))
			{
				result = false;
				strSource = strSource.Replace("/", "");
				strSource = strSource.Replace("\\", "");
				strSource = strSource.Replace("?", "");
				strSource = strSource.Replace("*", "");
				strSource = strSource.Replace(":", "");
				strSource = strSource.Replace(">", "");
				strSource = strSource.Replace("<", "");
				strSource = strSource.Replace("|", "");
				strSource = strSource.Replace("\"", "");
				rValue = strSource;
			}
			else
			{
				rValue = strSource;				
			}

			isValid = result;
			return rValue;
		}

		public static bool GetAlbumInfoFromDB(RippingAlbum albumInfo,CDDeviceInfo currentDrive, string imageUriPrefix)
		{
			bool result = true;

			try
			{
				// A true result does not mean an album was found, so the null and count checks
				// below decide it.
				result = GetAMGInfo(currentDrive.DriveName);

				if (result)
				{
					//maybe _AMG.Count is zero
					if (_AMG != null)
					{
						if (_AMG.Count > 0)
						{
							AlbumResponse response = _AMG[0];
							Album album = response.Album;

							albumInfo.SetAlbumInfo(album, imageUriPrefix);	// Get ImageUri may take time by internet state. So this line place before the loop.

							foreach (AlbumDisc dis in album.Discs)
							{
								foreach (Track track in dis.Tracks)
								{
									// Every item whose TrackNumber equals the track's number is
									// updated, and items with no matching track keep their
									// previous values.
									foreach (RippingItem item in albumInfo.List)
									{
										if (item.TrackNumber == track.Number)
										{
											bool isvalid = true;
											// Used as the title when the track has no title of its
											// own.
											string trackTitle = CalleVex.Common.Resources.Res.CDR_DEFAULT_ALBUM;
											string strArtist = string.Empty;

											if (!string.IsNullOrEmpty(album.Title))
											{
												item.AlbumTitle = album.Title;
											}

											if (!string.IsNullOrEmpty(track.Title))
											{
												trackTitle = CheckillegalCharacter(track.Title, ref isvalid);
											}

											item.Title = trackTitle;
											item.IsAlbumInfo = true;
											
											foreach (Performer p in track.Performers)
											{
												// Names are joined with ", " and the trailing two
												// characters are cut off below, e.g. "A, B, "
												// becomes "A, B". A single empty name leaves an
												// empty string, which falls back to the default
												// artist.
												strArtist += string.Format("{0}", p.Name) + ", ";
											}

											if (strArtist != "")
											{
												strArtist = strArtist.Substring(0, strArtist.Length - 2);
												if (string.IsNullOrEmpty(strArtist))
												{
													item.Artist = CalleVex.Common.Resources.Res.CDR_DEFAULT_ARTIST;
												}
												else
												{
													item.Artist = strArtist;
												}
											}
											else
											{
												item.Artist = CalleVex.Common.Resources.Res.CDR_DEFAULT_ARTIST;
											}

											string Datestr = album.Date; //해당 음반의 발매일을 YYYY MM DD 형식으로 반환합니다. - YYYY : 년(1900 ~ 2100) - MM : 월(1 ~ 12) - DD : 일(1 ~ 31) 예)20041225 -> 2004년 12월 25일 (없을 시 null 의 값으로 반환 됨) 
											if(Datestr != null)
                      {
                        try
                        {
                          int year = 1;	// Datetime minValue is 1/1/1 so value of year, month and day must under 1.
                          int month = 1;
                          int day = 1;
                          // A date of four characters or fewer leaves IssueDate unchanged.
                          if (Datestr.Length > 4)
                          {
                            try
                            {
                              string dar = Datestr.Substring(0, 4);
                              year = int.Parse(dar);

                              // Month and day come from space-separated fields, e.g. "2004 12 25"
                              // gives 25 December 2004. For "20041225" the Split yields one
                              // element, array[1] throws, and the catch builds 1 January 2004 from
                              // the year already parsed.
                              string[] array = Datestr.Split(' ');
                              if (array.Length > 0)
                              {
                                month = int.Parse(array[1]);
                                day = int.Parse(array[2]);
                                DateTime AlbumIssueData = new DateTime(year, month, day);
                                item.IssueDate = AlbumIssueData;
                              }
                            }
                            catch (System.Exception)
                            {
                              if (year == 1)
                              {
                                // Year 1 means the year could not be parsed, so the current year
                                // is used, with month and day left as parsed or 1.
                                year = System.DateTime.Now.Year;
                              }
                              DateTime AlbumIssueData = new DateTime(year, month, day);
                              item.IssueDate = AlbumIssueData;
                            }
                          }
                        }
                        catch (System.Exception)
                        {
                        }
                      }																																									
											// The disc number comes from the track's disc and the
											// total from the album, and the genre is copied only
											// when the album has one.
											item.CDNumber = track.Disc.Number;      //cd 번호
											item.CDTotal = album.DiscCount;         //cd 총 갯수    
											if (album.Genre != null)                //장르
											{
												item.Genre = album.Genre.Description;
											}
										}
									}
								}
							}						
						}
						else
						{
							result = false;
						}
					}
					else
					{
						result = false;
					}
				}
			}
			catch
			{
				// Any exception ends the merge with false, and items that were already updated
				// keep their new values.
				result = false;
			}

			return result;
		}
	}
}
