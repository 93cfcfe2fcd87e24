/*
 * Builds a text filter and a select statement from a list of smart-playlist conditions, on top of
 * the title and types kept by PlaylistProperty. GetSmartPlaylistFilter walks
 * SmartPlaylistConditionList in order and classifies each condition as date, string or integer
 * through CheckConditionType. It turns each condition into a clause using the column-name and
 * operator tables, then joins the clauses with AND or OR according to IsCheckAndOrCondition.
 * GetSmartPlaylistSQL places that filter after a table chosen by content type, and
 * GetSmartPlaylistOrder maps orderLimit to a column name. Text values are escaped before quoting,
 * and date values are compared as DateTime tick counts.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Kies.Interface.Multimedia
{
	public class SmartPlaylistProperty : PlaylistProperty
    {
		/// <summary>
		/// The base constructor sets PlaylistType to Smart, and a false argument switches it to
		/// Auto. The IsUserSmartPlaylist property is not assigned here. The condition list starts
		/// empty, so the filter stays empty until rules are added.
		/// </summary>
		public SmartPlaylistProperty(String title, EContentsType contentsType, Boolean IsUserSmartPlaylist)
			: base(title, contentsType, EPlaylistType.Smart)
		{
			if (!IsUserSmartPlaylist)
				PlaylistType = EPlaylistType.Auto;

			SmartPlaylistConditionList = new ObservableCollection<SmartPlaylistInfo>();
		}

		public Boolean IsUserSmartPlaylist
		{
			get;
			set;
		}
		public ObservableCollection<SmartPlaylistInfo> SmartPlaylistConditionList
		{
			get;
			set;
		}
		//조건 분리
		public Boolean IsCheckAndOrCondition
		{
			get;
			set;
		}
		public Boolean IsCheckLimit
		{
			get;
			set;
		}
		/// <summary>
		/// Gates GetSmartPlaylistFilter: while this is false, the filter is empty and the SQL has
		/// no where clause, whatever the list holds.
		/// </summary>
		public Boolean IsCheckCondition
		{
			get;
			set;
		}
		public String strDetailLimit
		{
			get;
			set;
		}
		/// <summary>
		/// Read by GetSmartPlaylistOrder; None and unmapped values give an empty column name.
		/// </summary>
		public LimitType orderLimit
		{
			get;
			set;
		}
		public LimitProperty propertyLimit
		{
			get;
			set;
		}
		public Int32 LimitedItemCount
        {
            get;
            set;
        }

		/// <summary>
		/// Resets the rules to AND joining, no conditions and cleared limit settings.
		/// LimitedItemCount, IsUserSmartPlaylist and PlaylistType are left as they are.
		/// </summary>
		public void Init()
		{
			IsCheckAndOrCondition = true;
			IsCheckLimit = false;
			IsCheckCondition = false;
			strDetailLimit = String.Empty;
			orderLimit = LimitType.None;
			propertyLimit = LimitProperty.None;
			SmartPlaylistConditionList.Clear();
		}

        /// <summary>
        /// Returns an empty string when IsCheckCondition is false or no condition yields a clause.
        /// Otherwise it concatenates the clauses in list order, each after the first prefixed with
        /// " AND " or " OR ".
        /// </summary>
        public String GetSmartPlaylistFilter()
        {
            String ruleStatement = String.Empty;

			#region Condition 조건 조립
			if (IsCheckCondition)
			{
				// Stays true until a clause is actually appended, so a skipped first condition
				// never leaves a leading AND or OR. For example, the rules [PlayCount Equal "abc",
				// Title Equal "x"] yield only "( Title  Like  'x' )".
				Boolean bFirstJoin = true;

				foreach (SmartPlaylistInfo info in SmartPlaylistConditionList)
				{
					String strJoin = String.Empty;
					if (!bFirstJoin)
					{
						if (IsCheckAndOrCondition)
							strJoin = " AND ";
						else
							strJoin = " OR ";
					}

					String strPart = String.Empty;

					// Date columns get their own builder, because their values become tick counts
					// or relative day ranges.
					if (CheckConditionType(info.ConditionType) == CompareType.DateType)
						strPart = GetSmartPlaylistFilterForDateType(info);
					else
					{
						String strCondition = SmartPlayConditionToString(info.ConditionType);
						String strCompare = ConditionCompareToString(info.ConditionItem, CheckConditionType(info.ConditionType));
						String StrValue = String.Empty;

						// Builds a complete between clause from both quote-escaped values, e.g.
						// Year with "2000" and "2005" gives " DateReleased >= '2000' AND
						// DateReleased <= '2005' ". This text becomes the whole clause only when
						// ConditionItem is Range.
						if (info.ConditionDetail)
						{
							// between
							StrValue = String.Format(" {0} >= '{1}' AND {0} <= '{2}' ", strCondition, EscapeQuote(info.ConditionValue1), EscapeQuote(info.ConditionValue2));
						}
						else
							StrValue = info.ConditionValue1;

						if (CheckConditionType(info.ConditionType) == CompareType.StringType)
                        {
                            // For Include and NotInclude, the operator text carries a {0} slot
                            // wrapped in %...%, so the escaped value is formatted into it. For
                            // example, Artist Include "a%b" gives "Artist Like '%a[%]b%' ".
                            if (info.ConditionItem == ConditionCompare.Include ||
                                info.ConditionItem == ConditionCompare.NotInclude)
                            {
                                StrValue = EscapeLikeValue(StrValue);
                                String strCompValue = String.Format(strCompare, StrValue);
                                strPart = strCondition + strCompValue;
                            }
                            else
                            {
                                // Range uses StrValue as the whole clause, which is the between
                                // text when ConditionDetail is set.
                                if (info.ConditionItem == ConditionCompare.Range)
                                    strPart = StrValue;
                                else
                                {
                                    StrValue = EscapeLikeValue(StrValue);
                                    strPart = String.Format("( {0} {1} '{2}' )", strCondition, strCompare, StrValue);
                                }
                            }
                        }
						else
                        {
                            if (info.ConditionItem == ConditionCompare.Range)
                                strPart = StrValue;
                            else
                            {
                                // The value must parse as a double in invariant culture, so "3.5"
                                // passes and "3,5" fails; a failure drops the condition. The
                                // original text, not the parsed number, is written unquoted, e.g.
                                // "( PlayCount  =  5 )".
                                if (CheckConditionType(info.ConditionType) == CompareType.IntegerType)
                                {
                                    Double number;
                                    if (Double.TryParse(StrValue, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                                        strPart = String.Format("( {0} {1} {2} )", strCondition, strCompare, StrValue);
                                }
                                else
                                {
                                    // Columns that CheckConditionType maps to None are escaped and
                                    // quoted like text.
                                    StrValue = EscapeLikeValue(StrValue);
                                    strPart = String.Format("( {0} {1} '{2}' )", strCondition, strCompare, StrValue);
                                }
                            }
                        }
					}

					// Empty parts are skipped without consuming the join, so the next clause still
					// follows the first-join rule.
					if (strPart != String.Empty)
					{
						ruleStatement += strJoin + strPart;
						bFirstJoin = false;
					}
				}
			}
			#endregion

			return ruleStatement;
        }

		/// <summary>
		/// For example, Music with one clause gives "select * from  Music  where ( Title  Like  'x'
		/// )". A content type other than Music, Photo or Video leaves the table name out.
		/// </summary>
		public String GetSmartPlaylistSQL(EContentsType contentsType)
		{
			String sql = String.Empty;

			sql = "select * from ";
			switch (contentsType)
			{
				case EContentsType.Music:
					sql += " Music ";
					break;

				case EContentsType.Photo:
					sql += " Photo ";
					break;

				case EContentsType.Video:
					sql += " Video ";
					break;
			}

			String ruleStatement = GetSmartPlaylistFilter();

			if (ruleStatement != String.Empty)
			{
				sql += " where ";
				sql += ruleStatement;
			}

			return sql;
		}

		/// <summary>
		/// Returns only a column name such as "Album" or "PlayCount", or an empty string; it adds
		/// no direction or limit count.
		/// </summary>
		public String GetSmartPlaylistOrder()
		{
			return LimitTypeToString(orderLimit);
		}

		#region Private Functions

		/// <summary>
		/// Include and NotInclude compare against a cutoff a given number of days back from now.
		/// Equal and NotEqual cover one calendar day, and any other comparison uses the parsed date
		/// with its time of day.
		/// </summary>
		private String GetSmartPlaylistFilterForDateType(SmartPlaylistInfo info)
		{
			String strPart = String.Empty;

			String StrCondition = SmartPlayConditionToString(info.ConditionType);
			String strCompare = ConditionCompareToString(info.ConditionItem, CheckConditionType(info.ConditionType));
			String StrValue = String.Empty;

			if (info.ConditionItem == ConditionCompare.Include || info.ConditionItem == ConditionCompare.NotInclude)
			{
				StrValue = String.Empty;

				DateTime now = DateTime.Now;

				// The last digit of ConditionValue1 picks the unit and the remaining digits give
				// the count. "30" means 3 months, which is 90 days. "21" means 2 weeks, which is
				// 14 days. "52" means 5 days, and any other last digit also counts days.
				// Int32.Parse throws on text that is not an integer.
				Int32 modifier = Int32.Parse(info.ConditionValue1);

				Int32 nNum = modifier % 10;
				Int32 nSubnum = modifier / 10;
				switch (nNum)
				{
					case 0:	// Month
						nSubnum *= 30;
						break;

					case 1:	// Week
						nSubnum *= 7;
						break;

					case 2:	// Day
						break;

					default:
						break;
				}

				Int32 nResult = nSubnum;

				// The cutoff is truncated to local midnight, so the comparison covers whole days.
				DateTime resultDate = now.Subtract(TimeSpan.FromDays(nResult));

                // 10/10/10을 2010/10/10 00:00:00으로 변경
                var date = new DateTime(resultDate.Year, resultDate.Month, resultDate.Day);

                // Include yields " > " and NotInclude yields " < " from ConditionCompareToString,
                // so Include keeps rows after the cutoff midnight and NotInclude keeps rows before
                // it. The tick count is quoted.
                strPart = String.Format("( {0} {1} '{2}' )", StrCondition, strCompare, date.Ticks);
			}
			else
			{
				//구간 조건을 태운다.
				//Value1 필드에서 입력받은 날짜를 조정한다.
				DateTime d1;
                // TryParse uses the current culture and its result is not checked; if parsing
                // fails, d1 is DateTime.MinValue and is still used below.
                DateTime.TryParse(info.ConditionValue1.ToString(), out d1);
                DateTime d2 = new DateTime(d1.Year, d1.Month, d1.Day);
                //일단위 구간을 계산하기 위해 24시간에 해당하는 tick을 더해준다.
                DateTime d3 = d2.AddDays(1);

				// Equal selects the half-open range from midnight of that day up to the next
				// midnight, e.g. "2010-10-10 15:30" matches all of October 10. Bigger and Smaller
				// fall to the last branch and use d1 with its time of day.
				if (info.ConditionItem == ConditionCompare.Equal)
				{
					strPart = String.Format(" {0} >= '{1}' AND {0} < '{2}' ", StrCondition, d2.Ticks, d3.Ticks);
				}
                else if (info.ConditionItem == ConditionCompare.NotEqual)
                {
                    // NotEqual is the complement of that day range and is wrapped in
                    // parentheses.
                    strPart = String.Format("( {0} < '{1}' OR {0} >= '{2}' )", StrCondition, d2.Ticks, d3.Ticks);
                }
				else
					strPart = String.Format("( {0} {1} '{2}' )", StrCondition, strCompare, d1.Ticks);
			}

			return strPart;
		}

        /// <summary>
        /// Wraps each *, %, [ and ] in brackets and doubles each single quote; e.g. "50% [live]"
        /// becomes "50[%] [[]live[]]". The input must not be null, because its Length is read.
        /// </summary>
        private String EscapeLikeValue(String valueWithoutWildcards)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < valueWithoutWildcards.Length; i++)
            {
                char c = valueWithoutWildcards[i];
                if (c == '*' || c == '%' || c == '[' || c == ']')
                    sb.Append("[").Append(c).Append("]");
                else if (c == '\'')
                    sb.Append("''");
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Doubles single quotes for use inside a quoted literal. Null passes through as null,
        /// which String.Format renders as an empty string.
        /// </summary>
        private String EscapeQuote(String value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

		/// <summary>
		/// Conditions not listed here return None, which the filter builder treats as quoted text.
		/// </summary>
		private CompareType CheckConditionType(SmartPlayCondition condition)
		{
			switch (condition)
			{
				case SmartPlayCondition.ModifideDate:
				case SmartPlayCondition.LastSkipped:
				case SmartPlayCondition.LastPlayed:
				case SmartPlayCondition.DateAdded:
                    return CompareType.DateType;

				case SmartPlayCondition.Album:
				case SmartPlayCondition.AlbumArtist:
				case SmartPlayCondition.Artist:
				case SmartPlayCondition.Composer:
				case SmartPlayCondition.FilePath:
				case SmartPlayCondition.Genre:
				case SmartPlayCondition.Title:
					return CompareType.StringType;

				case SmartPlayCondition.DiscNo:
				case SmartPlayCondition.Year:
				case SmartPlayCondition.Bitrate:
				case SmartPlayCondition.UserRating:
				case SmartPlayCondition.AlbumRating:
				case SmartPlayCondition.PlayCount:
				case SmartPlayCondition.Duration:
				case SmartPlayCondition.Size:
				case SmartPlayCondition.TrackNo:
				case SmartPlayCondition.MediaType:
				case SmartPlayCondition.IsChecked:
                    return CompareType.IntegerType;

				default:
                    return CompareType.None;
			}
		}

		/// <summary>
		/// Some results contain a {0} slot that the caller must format. For text columns, Equal and
		/// NotEqual become Like and Not Like with no wildcards. An unmapped comparison returns an
		/// empty operator.
		/// </summary>
		private String ConditionCompareToString(ConditionCompare compare, CompareType compType)
		{
			switch (compare)
			{
				case ConditionCompare.Bigger:
					return " > ";

				case ConditionCompare.Smaller:
					return " < ";

				case ConditionCompare.Equal:
					if (compType == CompareType.IntegerType)
						return " = ";
					else if (compType == CompareType.DateType)
						return " Like '{0}%' ";
					else
						return " Like ";

				case ConditionCompare.NotEqual:
					if (compType == CompareType.IntegerType)
						return " <> ";
					else if (compType == CompareType.DateType)
						return " Not Like '{0}%' ";
					else
						return " Not Like ";

				case ConditionCompare.Include:
					if (compType == CompareType.DateType)
						return " > ";
					else
						return " Like '%{0}%' ";

				case ConditionCompare.NotInclude:
					if (compType == CompareType.DateType)
						return " < ";
					else
						return " Not Like '%{0}%' ";

				default:
					return String.Empty;
			}
		}

		/// <summary>
		/// Several column names differ from the enum names: LastPlayed maps to DateLastPlayed,
		/// ModifideDate to DateModified, Size to FileSize, UserRating to Rating, Year to
		/// DateReleased and Duration to PlayLength. Unmapped conditions return an empty string,
		/// which leaves no column name in the clause.
		/// </summary>
		private String SmartPlayConditionToString(SmartPlayCondition condition)
		{
			switch (condition)
			{
				case SmartPlayCondition.Album:
					return "Album";

				case SmartPlayCondition.AlbumArtist:
					return "AlbumArtist";

				case SmartPlayCondition.AlbumRating:
					return "AlbumRating";

				case SmartPlayCondition.Artist:
					return "Artist";

				case SmartPlayCondition.Bitrate:
					return "Bitrate";

				case SmartPlayCondition.Composer:
					return "Composer";

				case SmartPlayCondition.DateAdded:
					return "DateAdded";

				case SmartPlayCondition.FilePath:
					return "FilePath";

				case SmartPlayCondition.Genre:
					return "Genre";

				case SmartPlayCondition.LastPlayed:
					return "DateLastPlayed";

				case SmartPlayCondition.MediaType:
					return "MediaType";

				case SmartPlayCondition.ModifideDate:
					return "DateModified";

				case SmartPlayCondition.PlayCount:
					return "PlayCount";

				case SmartPlayCondition.Size:
					return "FileSize";

				case SmartPlayCondition.Title:
					return "Title";

				case SmartPlayCondition.TrackNo:
					return "TrackNo";

				case SmartPlayCondition.UserRating:
					return "Rating";

				case SmartPlayCondition.Year:
					return "DateReleased";

				case SmartPlayCondition.Duration:
					return "PlayLength";

				case SmartPlayCondition.DiscNo:
					return "DiscNo";

				case SmartPlayCondition.IsChecked:
					return "IsChecked";
				default:
					return String.Empty;
			}
		}

        /// <summary>
        /// Maps the order setting to a column name; None and unmapped values return an empty
        /// string.
        /// </summary>
        private String LimitTypeToString(LimitType type)
        {
            switch (type)
            {
                case LimitType.OrderByAlbum:
                    return "Album";
                case LimitType.OrderByArtist:
                    return "Artist";
                case LimitType.OrderBySong:
                    return "Title";
                case LimitType.OrderByPlayCounts:
                    return "PlayCount";
                case LimitType.Random:
                    return "Album";
                default:
                    return String.Empty;
            }
        }
		#endregion
    }
}
