/*
 * Builds a playlist around a seed track from rows of a track table. The seed's row is found by
 * FilePath. Other rows whose four mood scores each sit within a per-score tolerance of the seed's
 * are collected with their squared mood distance. Those entries are quicksorted nearest first, and
 * the output is cut to a song count, a minute total or a megabyte total. wInitQSort fills fields
 * with the seed's values, the tolerances and the current row's moods, and the helpers read them,
 * so the steps must run in the order BeWitchedPlaylist calls them.
 */
using System;
using System.Data;

namespace Quavilor.WitchPlaylist
{
    public class WitchPlaylist
    {
        private DataRow[] wDB_table;
        //QuickSort
        private WitchListArray[] wDBListArr;
        private WitchSeedSong wSeed = new WitchSeedSong();
        private int[] wSeedMood;
        /// <summary>
        /// Mood scores of the row under test, written just before isInCriteria and wMoodDistance
        /// read them.
        /// </summary>
        private int[] wtmpMood;
        /// <summary>
        /// Per-score tolerance derived from the seed's moods.
        /// </summary>
        private int[] wBoundary;
        private int wCntListArray;

        public WitchPlaylist(DataRow[] tableDB)
        {
            this.wDB_table = tableDB;
            wDBListArr = new WitchListArray[wDB_table.Length];
            wSeedMood = new int[4];
            wtmpMood = new int[4];
            wBoundary = new int[4];
        }

        /// <summary>
        /// Returns the seed path followed by the chosen paths, or null with playlistResult 0 when
        /// setup fails; wMode 0 reads wConstraint as a song count, 1 as minutes and 2 as megabytes.
        /// </summary>
        public string[] BeWitchedPlaylist(string wSeedIndex, int wConstraint,
                                          ref int playlistResult,
                                          int wMode, bool wIsRemoveSameAlbum)
        {
            if (wInitQSort(wSeedIndex, wConstraint, wMode, wIsRemoveSameAlbum) == -1)
            {
                playlistResult = 0;
                return null;
            }
            wQuicksort(ref wDBListArr, 0, wCntListArray - 1);
            return wOutputQSort(wMode, wConstraint, ref playlistResult);
        }

        /// <summary>
        /// Returns -1 if the seed path is absent, all its mood scores are zero or below, the seed
        /// alone exceeds the minute or megabyte limit, or no other row qualifies; otherwise 0.
        /// </summary>
        private int wInitQSort(String filename, int stuff, int mode, bool IsRemoveSameAlbum)
        {
            int i;
            for (i = 0; i < wDB_table.Length; i++)
            {
                if (wDB_table[i]["FilePath"].ToString().Equals(filename))
                {
                    wSeed.wID = i;
                    wSeed.wPath = filename;
                    // Dividing by 1048576 (2^20) turns a byte count into mebibytes, the unit mode
                    // 2 compares against.
                    wSeed.wFileSize = Convert.ToDouble(wDB_table[i]["FileSize"])/1048576.0;
                    wSeed.wPlayLength = Convert.ToInt32(wDB_table[i]["PlayLength"]);
                    wSeed.wGenre = wDB_table[i]["Genre"].ToString().ToLower();
                    if (IsRemoveSameAlbum)
                    {
                        wSeed.wArtist = wAlignString(wDB_table[i]["Artist"].ToString());
                        wSeed.wAlbum = wAlignString(wDB_table[i]["Album"].ToString());
                    }
                    wSeedMood[0] = Convert.ToInt32(wDB_table[i]["MoodScore0"]);
                    wSeedMood[1] = Convert.ToInt32(wDB_table[i]["MoodScore1"]);
                    wSeedMood[2] = Convert.ToInt32(wDB_table[i]["MoodScore2"]);
                    wSeedMood[3] = Convert.ToInt32(wDB_table[i]["MoodScore3"]);
                    break;
                }
            }
            // i reaches the table length only when no row matched the seed path.
            if (i >= wDB_table.Length) return -1;
            if (wSeedMood[0] <= 0 && wSeedMood[1] <= 0 &&
                wSeedMood[2] <= 0 && wSeedMood[3] <= 0)
                return -1;
            if (mode == 1 && stuff < wSeed.wPlayLength / 60)
                return -1;
            if (mode == 2 && stuff < (int) wSeed.wFileSize)
                return -1;
            for (i = 0; i < 4; i++)
            {
                // Tolerance grows as a score moves away from 50: a score of 50 gives 4, 70 gives
                // 400*0.004+4=5.6, truncated to 5, and 0 or 100 gives 14.
                wBoundary[i] = (int)((((double)(wSeedMood[i] - 50) * (wSeedMood[i] - 50)) * 0.004) + 4);
            }
            wCntListArray = 0;
            for (i = 0; i < wDB_table.Length; i++)
            {
                if (i != wSeed.wID)
                {
                    if (IsRemoveSameAlbum)
                    {
                        string strTmp1 = wAlignString(wDB_table[i]["Artist"].ToString());
                        string strTmp2 = wAlignString(wDB_table[i]["Album"].ToString());

                        // Rows by the seed's artist and album are skipped, unless either seed
                        // value is empty or "unknown" after normalising.
                        if (!wSeed.wArtist.Equals("") && !wSeed.wAlbum.Equals("") &&
                            !wSeed.wArtist.Equals("unknown") && !wSeed.wAlbum.Equals("unknown") &&
                            strTmp1.Equals(wSeed.wArtist) && strTmp2.Equals(wSeed.wAlbum))
                            continue;
                    }
                    wtmpMood[0] = Convert.ToInt32(wDB_table[i]["MoodScore0"]);
                    wtmpMood[1] = Convert.ToInt32(wDB_table[i]["MoodScore1"]);
                    wtmpMood[2] = Convert.ToInt32(wDB_table[i]["MoodScore2"]);
                    wtmpMood[3] = Convert.ToInt32(wDB_table[i]["MoodScore3"]);

                    if (this.isInCriteria())
                    {
                        wDBListArr[wCntListArray].wPath = wDB_table[i]["FilePath"].ToString();
                        // Squared distance from wMoodDistance sets the sort order.
                        wDBListArr[wCntListArray].wDistance = wMoodDistance();
                        wDBListArr[wCntListArray].wFileSize = Convert.ToDouble(wDB_table[i]["FileSize"]) / 1048576.0;
                        wDBListArr[wCntListArray].wPlayLength = Convert.ToInt32(wDB_table[i]["PlayLength"]);
                        wDBListArr[wCntListArray].wID = i;
                        wDBListArr[wCntListArray].wGenre = wDB_table[i]["Genre"].ToString().ToLower();
                        wCntListArray++;
                    }
                }
            }
            if (wCntListArray <= 0) return -1;
            return 0;
        }
        private string[] wOutputQSort(int mode, int wStuff, ref int result)
        {
            int i = 0;
            int j;
            double sum;
            string[] rst;
            switch (mode)
            {
                case 0:
                    // Song count is the limit or all candidates plus the seed, whichever is
                    // smaller.
                    if (wCntListArray + 1 >= wStuff) i = wStuff;
                    else i = wCntListArray + 1;
                    result = i;
                    break;
                case 1:
                    sum = wSeed.wPlayLength;
                    for (i = 0; i < wCntListArray; i++)
                    {
                        // Seed 240s, limit 10 minutes, candidates 200s then 180s: 440s is 7.33
                        // minutes and is kept, 620s is 10.33 and stops the loop, giving i=2 and
                        // result 7.
                        if ((sum + wDBListArr[i].wPlayLength) / 60.0 >= wStuff) break;
                        sum += wDBListArr[i].wPlayLength;
                    }
                    // One extra slot for the seed, so i becomes the output length.
                    i++;
                    sum = sum/60.0;
                    result = (int) sum;
                    break;
                case 2:
                    sum = wSeed.wFileSize;
                    for (i = 0; i < wCntListArray; i++)
                    {
                        // Uses > rather than >=, so a total exactly at the megabyte limit is still
                        // added.
                        if (sum + wDBListArr[i].wFileSize > wStuff) break;
                        sum += wDBListArr[i].wFileSize;
                    }
                    i++;
                    result = (int) sum;
                    break;
                default:
                    i = 0;
                    result = 0;
                    return null;
            }
            rst = new string[i];
            rst[0] = wSeed.wPath;
            int cnt;
            if (wSeed.wGenre.Equals("") || wSeed.wGenre.Equals("unknown"))
                for (j = 1; j < i; j++) rst[j] = wDBListArr[j - 1].wPath;
            else
            {
                // Among the same first i-1 candidates, those sharing the seed's genre are placed
                // first, then the rest keep their distance order.
                cnt = 1;
                for (j = 1; j < i; j++)
                    if (wSeed.wGenre.Equals(wDBListArr[j - 1].wGenre))
                    {
                        rst[cnt] = wDBListArr[j - 1].wPath;
                        cnt++;
                        // Marks the entry as already placed so the second pass skips it.
                        wDBListArr[j - 1].wDistance = 99999999;
                    }
                for (j = 0; j < (i - 1); j++)
                {
                    if (wDBListArr[j].wDistance < 99999999)
                    {
                        rst[cnt] = wDBListArr[j].wPath;
                        cnt++;
                        if (cnt >= i) break;
                    }
                }
            }
            return rst;
        }
        private void wQuicksort(ref WitchListArray[] input_array, int left_limit, int right_limit)
        {
            int i = left_limit;
            int j = right_limit;
            // Math.Round on a decimal rounds halves to even: (0+5)/2=2.5 gives 2 and (0+3)/2=1.5
            // gives 2.
            int pivot = (int)Math.Round((decimal)(i + j)/2);
            double pivot_item =input_array[pivot].wDistance; // pivot item

            // Left and right scans stop at the pivot distance and are bounded by the limits;
            // swapping then advancing both indices leaves smaller distances left of j and larger
            // right of i.
            do
            {
                while (input_array[i].wDistance < pivot_item && i < right_limit) i++;
                while (pivot_item < input_array[j].wDistance && j > left_limit) j--;
                if (i <= j)
                {
                    WitchListArray tmp = input_array[i];
                    input_array[i] = input_array[j];
                    input_array[j] = tmp;
                    i++;
                    j--;
                }
            } while (i <= j);

            // recursive calls
            if (left_limit < j) wQuicksort(ref input_array, left_limit, j);
            if (i < right_limit) wQuicksort(ref input_array, i, right_limit);
        }
        private string wAlignString(string strTmp)
        {
            string retStr = "";
            string tmp = strTmp.ToLower();
            char c;
            int len;
            for (int i = 0; i < tmp.Length; i++)
            {
                c = tmp[i];
                // Keeps only lowercase a–z, digits 0–9 and code points U+AC00 to U+D7A3, so "The
                // Beatles!" becomes "thebeatles" and spacing or punctuation differences don't
                // block a match.
                if ((c > 96 && c < 123) || (c > 47 && c < 58) || (c > 0xABFF && c < 0xD7A4))
                {
                    len = retStr.Length;
                    retStr = retStr.Insert(len, c.ToString());
                }
            }
            return retStr;
        }
        private int wMoodDistance()
        {
            // Seed {50,60,40,70} against {52,58,43,70} gives 4+4+9+0=17.
            int sum = 0;
            for (int k = 0; k < 4; k++)
            {
                int d = this.wSeedMood[k] - this.wtmpMood[k];
                sum += d * d;
            }
            return sum;
        }
        private bool isInCriteria()
        {
            for (int i = 0; i < 4; i++)
            {
                int tmp = this.wSeedMood[i] - this.wtmpMood[i];
                if (tmp < 0) tmp = -tmp;
                // A single score outside its tolerance rejects the row, whatever the total
                // distance.
                if (tmp > this.wBoundary[i]) return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Being a struct, writes through wDBListArr[k].field change the array element in place, and
    /// the sort swaps whole copies.
    /// </summary>
    internal struct WitchListArray
    {
        public int wDistance;
        public string wPath;
        public int wPlayLength;
        public double wFileSize;
        public int wID;
        public string wGenre;
    }

    internal struct WitchSeedSong
    {
        public string wPath;
        public string wArtist;
        public string wAlbum;
        public int wPlayLength;
        public double wFileSize;
        public int wID;
        public string wGenre;
    }
}
