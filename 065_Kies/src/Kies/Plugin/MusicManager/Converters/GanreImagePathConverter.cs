/*
 * Turns a genre name into a pack URI string that points at a matching genre icon in the theme
 * assembly. It suits one-way WPF bindings that feed the string to an image source. The input is
 * upper-cased and matched against a fixed set of genre names, and each name maps to a PNG file
 * name. Anything that does not match, including null or non-string values, resolves to the
 * Users.PNG icon.
 */
using System;
using System.Windows.Data;

namespace Kies.Plugin.MusicManager.Converters
{
    public class GanreImagePathConverter : IValueConverter
    {
        #region IValueConverter ¸â¹ö
        /// <summary>
        /// Works in two steps: the switch picks a file name, or leaves it empty, and then that name
        /// is combined with the fixed folder URI. The folder URI is repeated in
        /// GanreimageConverter, so any path change must be made in both converters.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-string value such as a boxed number fails the "as" cast and becomes null, then
            // empty, so it falls through to the Users.PNG fallback.
            String text = value as String;
            if (String.IsNullOrEmpty(text)) text = "";

            // Upper-casing makes the match case-insensitive, but the whole string must still match
            // exactly. For example, "Rock" becomes "ROCK" and maps to Rock.png, while "Rock " with
            // a trailing space matches no case.
            text = text.ToUpperInvariant();

            string genreImageName = "";
            // Inputs that match no case leave genreImageName empty, and that empty name is what
            // selects the fallback icon below.
            switch (text)
            {
                case "NONE":
                    genreImageName = "None.png";
                    break;
                case "ALTERNATIVE/INDIE":
                    genreImageName = "Alternative_Indie.png";
                    break;
                case "BLUES":
                    genreImageName = "Blues.png";
                    break;
                case "CHILDREN'S":
                    genreImageName = "Children.png";
                    break;
                case "CLASSICAL":
                    genreImageName = "Classical.png";
                    break;
                case "COMEDY/SPOKEN":
                    genreImageName = "Comedy_Spoken.png";
                    break;
                case "COUNTRY":
                    genreImageName = "Country.png";
                    break;
                case "DANCE":
                    genreImageName = "Dance.png";
                    break;
                case "EASY LISTENING":
                    genreImageName = "Easy_Listening.png";
                    break;
                case "ELECTRONICA":
                    genreImageName = "Electronica.png";
                    break;
                case "FOLK":
                    genreImageName = "Folk.png";
                    break;
                case "RELIGIOUS":
                    genreImageName = "Religious.png";
                    break;
                case "HOUSE":
                    genreImageName = "House.png";
                    break;
                case "HOLIDAY":
                    genreImageName = "Holiday.png";
                    break;
                case "JAZZ":
                    genreImageName = "Jazz.png";
                    break;
                case "LATIN":
                    genreImageName = "Latin.png";
                    break;
                case "OTHERS":
                    genreImageName = "Others.png";
                    break;
                case "SOUNDTRACK":
                    genreImageName = "Soundtrack.png";
                    break;
                case "NEW AGE":
                    genreImageName = "New_Age.png";
                    break;
                case "POP":
                    genreImageName = "Pop.png";
                    break;
                case "R&B/SOUL":
                    genreImageName = "RnB_Soul.png";
                    break;
                case "RAP/HIP HOP":
                    genreImageName = "Rap_Hip_Hop.png";
                    break;
                case "REGGAE":
                    genreImageName = "Reggae.png";
                    break;
                case "ROCK":
                    genreImageName = "Rock.png";
                    break;
                case "TRANCE":
                    genreImageName = "Trance.png";
                    break;
                case "UNKNOWN":
                    genreImageName = "Unknown.png";
                    break;
                case "VOCAL":
                    genreImageName = "Vocal.png";
                    break;
                case "WORLD":
                    genreImageName = "World.png";
                    break;
            }

            string imageStr = String.Empty;

            try
            {
                // Every mapped name is at least seven characters long ("Pop.png"), so this test is
                // true exactly when a case matched. An empty name has length 0 and goes to the
                // else branch.
                if (genreImageName.Length > 4)
                {
                    imageStr = string.Format("pack://application:,,,/Kies.Theme;Component/Images/Music/Genre/{0}", genreImageName);
                }
                else
                {
                    // Users.PNG is the icon for unmatched or user-defined genres. Its extension is
                    // in upper case, unlike the mapped names.
                    imageStr = "pack://application:,,,/Kies.Theme;Component/Images/Music/Genre/Users.PNG";
                }
            }
            catch
            {
                // Any exception while building the string also yields the same Users.PNG URI, so
                // the converter returns a usable path rather than throwing into the binding.
                imageStr = "pack://application:,,,/Kies.Theme;Component/Images/Music/Genre/Users.PNG";
            }

            return imageStr;
        }

        /// <summary>
        /// Only source-to-target conversion is supported; a TwoWay or OneWayToSource binding
        /// reaching this method gets NotImplementedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
