/*
 * Converts metadata objects from the AMG.Lasso library into XML strings and into the program's
 * IAMG* info objects, and reads such XML strings back into info objects. Each public Convert*ToXml
 * method opens an XmlWriter over a StringBuilder and hands shared fragments to the private writers
 * for tracks, album summaries and performer ID/Name pairs, capping most lists at ten entries. The
 * Get*Info methods parse XML in the element layout those writers produce: they take the first
 * Album, Performer or Track element and fill only the fields that the XML carries. The
 * ConvertTo*Info methods copy library objects field by field and call each other for nested
 * performers, albums and tracks. The only shared state is a GenreManager, which supplies the
 * GenreDesc text whenever an album or track is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Kies.Interface.Multimedia.Metadata;
using AMG.Lasso;
using Kies.Common.Metadata.Manager;
using Kies.Common.Metadata.AMG;

namespace Kies.Common.Metadata.AMG
{
    /// <summary>
    /// AMGWrapHelper.
    /// </summary>
    public class AMGWrapHelper : IAMGWrapHelper
    {
        /// <summary>
        /// Created once per helper and used by every album and track write; its
        /// ConvertAMGToQuavilorGenre result is the only genre text that reaches the XML, since the
        /// raw genre code is never written.
        /// </summary>
        private IGenreManager GenreManager = new GenreManager();

        /// <summary>
        /// Convert AMG.Lasso.Track to xml.
        /// </summary>
        /// <param name="trackInfo"></param>
        public string ConvertTrackInfoToXml(global::AMG.Lasso.Track trackInfo)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Default writer settings are used, so the output starts with an XML declaration and
            // the element written next becomes the document root.
            XmlWriter xmlWriter = XmlWriter.Create(stringBuilder);
            // When no writer is available the caller gets an empty string, not null, and nothing
            // is written.
            if (xmlWriter == null)
            {
                return string.Empty;
            }

            // Goes through the two-argument overload, which passes a null style, so the genre
            // conversion receives an empty album style id.
            WriteTrackInfoXML(trackInfo, xmlWriter);
            // The writer buffers its output; closing it ends open elements and flushes everything
            // into the StringBuilder, so Close must come before ToString or the returned text
            // could be cut short.
            xmlWriter.Close();
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Convert AMG.Lasso.Album to xml.
        /// </summary>
        /// <param name="album"></param>
        public string ConvertAlbumInfoToXml(global::AMG.Lasso.Album album, bool isLargeSizeArtwork, bool isAlbumArtDownload)
        {
            // One counter is reused for every list below and reset before each one. It is
            // incremented before the check, so with MAX_COUNT at 10 the eleventh item triggers the
            // break: an album with 12 releases gives 10 Release elements, and one with 3 gives 3.
            int count = 0;
            const int MAX_COUNT = 10;

            StringBuilder stringBuilder = new StringBuilder();
            XmlWriter xmlWriter = XmlWriter.Create(stringBuilder);
            if (xmlWriter == null)
            {
                return string.Empty;
            }

            // Album is the root element; GetAlbumInfo finds it by tag name and reads its children
            // in this exact layout and with these exact element names.
            xmlWriter.WriteStartElement("Album");

            //////////////////////////
            /// Album Simple Info
            //////////////////////////
            xmlWriter.WriteStartElement("AlbumSimpleInfo");
            // Summary fields go inside an AlbumSimpleInfo wrapper, which is where GetAlbumInfo
            // looks for them; the artwork flags are passed on so the cover URI can be switched to
            // the larger size.
            WriteSimpleAlbumInfoXML(album, xmlWriter, isLargeSizeArtwork, isAlbumArtDownload);
            xmlWriter.WriteEndElement();

            //////////////////////////
            /// GenreDesc
            //////////////////////////
            xmlWriter.WriteElementString("GenreDesc", this.GenreManager.ConvertAMGToQuavilorGenre(album));

            //////////////////////////
            /// Review
            //////////////////////////
            xmlWriter.WriteElementString("Review", album.Review);

            //////////////////////////
            /// Copyright
            //////////////////////////            
            xmlWriter.WriteElementString("Copyright", album.Copyright);

            //////////////////////////
            /// Date
            //////////////////////////
            xmlWriter.WriteElementString("Date", album.Date);

            //////////////////////////
            /// TotalMediaCount
            //////////////////////////
            xmlWriter.WriteElementString("DiscCount", album.DiscCount.ToString());

            //////////////////////////
            /// Releases
            //////////////////////////
            xmlWriter.WriteStartElement("Releases");
            // Releases are capped at ten, and each keeps only Media and Label; GetAlbumInfo
            // therefore restores only these two fields for a release.
            count = 0;
            foreach (var albumRelease in album.Releases)
            {
                count++;
                if (count > MAX_COUNT)
                {
                    break;
                }

                xmlWriter.WriteStartElement("Release");
                xmlWriter.WriteElementString("Media", albumRelease.Media);
                xmlWriter.WriteElementString("Label", albumRelease.Label);
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            //////////////////////////
            /// Credits
            //////////////////////////
            xmlWriter.WriteStartElement("Credits");
            count = 0;
            // Credits are capped at ten, and each one nests its performer's ID and Name inside
            // PerformerSimpleInfo, which GetAlbumInfo turns back into the credit's Performer.
            foreach (var albumCredit in album.Credits)
            {
                count++;
                if (count > MAX_COUNT)
                {
                    break;
                }

                xmlWriter.WriteStartElement("Credit");
                // CreditID and Role are written as plain element text; on reading they come back
                // through InnerXml without filtering, so characters the writer escaped stay in
                // their entity form.
                xmlWriter.WriteElementString("CreditID", albumCredit.Id);
                xmlWriter.WriteElementString("Role", albumCredit.Role);

                xmlWriter.WriteStartElement("PerformerSimpleInfo");
                WriteSimplePerformerInfo(albumCredit.Performer, xmlWriter);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            //////////////////////////
            /// Discs
            //////////////////////////
            xmlWriter.WriteStartElement("Discs");
            // Only the first ten discs are written, but the tracks inside each written disc have
            // no cap.
            count = 0;
            foreach (var disc in album.Discs)
            {
                count++;
                if (count > MAX_COUNT)
                {
                    break;
                }

                xmlWriter.WriteStartElement("Disc");

                // Length and Number are written with ToString and read back by GetAlbumInfo with
                // int.Parse from TotalRunningTime and CurrentMediaNumber.
                xmlWriter.WriteElementString("TotalRunningTime", disc.Length.ToString());
                xmlWriter.WriteElementString("CurrentMediaNumber", disc.Number.ToString());

                xmlWriter.WriteStartElement("Tracks");
                // Every track on the disc is written; MAX_COUNT limits only the outer disc loop
                // and the composer and performer lists inside each track.
                foreach (var track in disc.Tracks)
                {
                    // When the album has styles, the first one is handed to every track so the
                    // genre conversion can use the album style id; an album with no styles leaves
                    // tracks with an empty style id. Style order therefore matters, since only
                    // Styles[0] affects track genres.
                    if(album.Styles.Count > 0)
                        WriteTrackInfoXML(track, xmlWriter, album.Styles[0]);
                    else
                        WriteTrackInfoXML(track, xmlWriter);
                }
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            //////////////////////////
            /// Styles
            //////////////////////////
            xmlWriter.WriteStartElement("Styles");
            count = 0;
            // Up to ten styles are written with StyleID and Name; GetAlbumInfo reads both with
            // InnerXml and no filtering.
            foreach (var style in album.Styles)
            {
                count++;
                if (count > MAX_COUNT)
                {
                    break;
                }

                xmlWriter.WriteStartElement("Style");
                xmlWriter.WriteElementString("StyleID", style.Id);
                xmlWriter.WriteElementString("Name", style.Name);
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            //////////////////////////
            /// Tones
            //////////////////////////
            xmlWriter.WriteStartElement("Tones");
            count = 0;
            // Up to ten tones are written in the same Id/Name shape as styles, under ToneID and
            // Name.
            foreach (var tone in album.Tones)
            {
                count++;
                if (count > MAX_COUNT)
                {
                    break;
                }

                xmlWriter.WriteStartElement("Tone");
                xmlWriter.WriteElementString("ToneID", tone.Id);
                xmlWriter.WriteElementString("Name", tone.Name);
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            //////////////////////////
            /// Similar
            //////////////////////////
            xmlWriter.WriteStartElement("SimilarAlbums");
            count = 0;
            // Similar albums keep only summary fields at normal cover size. Their fields sit
            // directly inside SimilarAlbum with no AlbumSimpleInfo wrapper, and GetAlbumInfo reads
            // them from that position.
            foreach (var similarAlbum in album.Similar)
            {
                count++;
                if (count > MAX_COUNT)
                {
                    break;
                }

                xmlWriter.WriteStartElement("SimilarAlbum");
                WriteSimpleAlbumInfoXML(similarAlbum, xmlWriter, false, false);
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            //////////////////////////
            /// Theme
            //////////////////////////
            xmlWriter.WriteStartElement("Themes");
            count = 0;
            foreach (var theme in album.Themes)
            {
                count++;
                if (count > MAX_COUNT)
                {
                    break;
                }

                // Only the theme name is written, as the text of its own Theme element; theme ids
                // are not written, so GetAlbumInfo fills only Name.
                xmlWriter.WriteElementString("Theme", theme.Name);
                
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();
            // Closing flushes the buffered output into the StringBuilder; the return below depends
            // on this happening first.
            xmlWriter.Close();



            return stringBuilder.ToString();
        }

        /// <summary>
        /// Convert AMG.Lasso.Performer to xml.
        /// </summary>
        /// <param name="performerInfo"></param>
        public string ConvertPerformerInfoToXml(global::AMG.Lasso.Performer performerInfo)
        {
            // The same ten-per-list cap applies here; the counter is reset before each list.
            int count = 0;
            const int MAX_COUNT = 10;

            StringBuilder stringBuilder = new StringBuilder();
            XmlWriter xmlWriter = XmlWriter.Create(stringBuilder);
            if (xmlWriter == null)
            {
                return string.Empty;
            }

            // Performer is the root element; GetPerformerInfo reads the first Performer element
            // and expects the children in this layout.
            xmlWriter.WriteStartElement("Performer");

            //////////////////////////
            /// Performer Simple Info
            //////////////////////////
            xmlWriter.WriteStartElement("PerformerSimpleInfo");
            // The main performer's ID and Name are wrapped in PerformerSimpleInfo, which
            // GetPerformerInfo reads from that element.
            WriteSimplePerformerInfo(performerInfo, xmlWriter);
            xmlWriter.WriteEndElement();

            //////////////////////////
            /// Biography
            //////////////////////////
            xmlWriter.WriteElementString("Biography", performerInfo.Biography);

            //////////////////////////
            /// Albums
            //////////////////////////
            count = 0;
            xmlWriter.WriteStartElement("Albums");
            foreach (var album in performerInfo.Albums)
            {
                count++;
                if (count > MAX_COUNT)
                {
                    break;
                }

                // Each album is an AlbumSimpleInfo summary at normal cover size; GetPerformerInfo
                // takes only children with this name from Albums.
                xmlWriter.WriteStartElement("AlbumSimpleInfo");
                WriteSimpleAlbumInfoXML(album, xmlWriter, false, true);
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            //////////////////////////
            /// SimilarArtist
            //////////////////////////
            xmlWriter.WriteStartElement("SimilarArtists");
            // Similar artists, influences and followers each put ID and Name directly inside their
            // own element, and GetPerformerInfo reads them from those exact element names.
            count = 0;
            foreach (var similarPerformer in performerInfo.Similar)
            {
                count++;
                if (count > MAX_COUNT)
                {
                    break;
                }

                xmlWriter.WriteStartElement("SimilarArtist");

                WriteSimplePerformerInfo(similarPerformer, xmlWriter);


                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            //////////////////////////
            /// InfluencingArtist
            //////////////////////////
            xmlWriter.WriteStartElement("InfluenceArtists");
            count = 0;
            // Influences follow the same pattern as similar artists, with InfluenceArtist elements
            // inside InfluenceArtists, up to ten.
            foreach (var influence in performerInfo.Influences)
            {
                count++;
                if (count > MAX_COUNT)
                {
                    break;
                }

                xmlWriter.WriteStartElement("InfluenceArtist");

                WriteSimplePerformerInfo(influence, xmlWriter);

                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            //////////////////////////
            /// Follower
            //////////////////////////
            xmlWriter.WriteStartElement("Followers");
            count = 0;
            // Followers are written in Follower elements inside Followers, up to ten.
            foreach (var follower in performerInfo.Followers)
            {
                count++;
                if (count > MAX_COUNT)
                {
                    break;
                }

                xmlWriter.WriteStartElement("Follower");

                WriteSimplePerformerInfo(follower, xmlWriter);

                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();

            // Close flushes the buffered XML so the StringBuilder holds the whole document before
            // it is returned.
            xmlWriter.Close();



            return stringBuilder.ToString();
        }

        /// <summary>
        /// TrackInfo 를 Xml 로 변경처리한다.
        /// </summary>
        /// <param name="trackInfo"></param>
        /// <param name="xmlWriter"></param>
        private void WriteTrackInfoXML(Track trackInfo, XmlWriter xmlWriter)
        {
            // Passing a null style makes the three-argument overload use an empty album style id
            // for the genre conversion.
            this.WriteTrackInfoXML(trackInfo, xmlWriter, null);
        }

        /// <summary>
        /// TrackInfo 를 Xml 로 변경처리한다.
        /// </summary>
        /// <param name="trackInfo"></param>
        /// <param name="xmlWriter"></param>
        /// <param name="albumStyle"></param>
        private void WriteTrackInfoXML(Track trackInfo, XmlWriter xmlWriter, global::AMG.Lasso.Style albumStyle)
        {
            // This cap applies separately to composers and to performers, so a track writes at
            // most ten of each.
            int count = 0;
            const int MAX_COUNT = 10;

            // Track is either the document root, when called from ConvertTrackInfoToXml, or a
            // child of a disc's Tracks element; GetTrackInfo and GetAlbumInfo read both layouts
            // with the same child names.
            xmlWriter.WriteStartElement("Track");

            //////////////////////////
            /// TrackID
            //////////////////////////
            xmlWriter.WriteElementString("TrackID", trackInfo.Id);

            //////////////////////////
            /// Title
            //////////////////////////
            xmlWriter.WriteElementString("Title", trackInfo.Title);

            //////////////////////////
            /// Number
            //////////////////////////
            xmlWriter.WriteElementString("Number", trackInfo.Number.ToString());

            //////////////////////////
            /// GenreDesc
            //////////////////////////
            string albumStyleId = "";
            // Only the style's Id is used; without a style the id stays an empty string.
            if (albumStyle != null)
                albumStyleId = albumStyle.Id.ToString();

            // A null genre code is replaced with an empty string on the Track object itself before
            // conversion, so the ToString call below never sees null; the caller's Track keeps
            // this change after the call.
            if(trackInfo.Genre.Code == null)
                trackInfo.Genre.Code = "";
            // The converted text is what readers later store as Genre.Description; nothing else
            // about the genre is written, so the code cannot be recovered from the XML.
            xmlWriter.WriteElementString("GenreDesc", this.GenreManager.ConvertAMGToQuavilorGenre(trackInfo.Genre.Code.ToString(), albumStyleId));

            //////////////////////////
            /// PlayLength
            //////////////////////////
            xmlWriter.WriteElementString("PlayLength", trackInfo.Length.ToString());

            //////////////////////////
            /// IsPick
            //////////////////////////
            xmlWriter.WriteElementString("IsPick", trackInfo.IsAMGPick.ToString().ToLowerInvariant());

            //////////////////////////
            /// ISRC
            //////////////////////////
            xmlWriter.WriteElementString("ISRC", trackInfo.Isrc);

            //////////////////////////
            /// Composers
            //////////////////////////
            xmlWriter.WriteStartElement("Composers");
            count = 0;
            // Composers use Composer elements, while performers below use PerformerSimpleInfo
            // elements; both readers match these exact names, so renaming either breaks the round
            // trip.
            foreach (var composer in trackInfo.Composers)
            {
                count++;
                if (count > MAX_COUNT)
                {
                    break;
                }
                xmlWriter.WriteStartElement("Composer");
                WriteSimplePerformerInfo(composer, xmlWriter);
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            //////////////////////////
            /// Performers
            //////////////////////////
            xmlWriter.WriteStartElement("Performers");
            count = 0;
            // Up to ten performers are written, each as ID and Name inside PerformerSimpleInfo.
            foreach (var performer in trackInfo.Performers)
            {
                count++;
                if (count > MAX_COUNT)
                {
                    break;
                }

                xmlWriter.WriteStartElement("PerformerSimpleInfo");

                WriteSimplePerformerInfo(performer, xmlWriter);

                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// AMG PerformerInfo 를 Xml 로 변환처리한다.
        /// </summary>
        /// <param name="performer"></param>
        /// <param name="xmlWriter"></param>
        private void WriteSimplePerformerInfo(Performer performer, XmlWriter xmlWriter)
        {
            // Writes only ID and Name as children of whatever element the caller has open, so each
            // caller picks the wrapper: PerformerSimpleInfo, Artist, Composer, SimilarArtist,
            // InfluenceArtist or Follower. The writer escapes the name, and readers take it back
            // with InnerText, which decodes it.
            xmlWriter.WriteElementString("ID", performer.Id);
            xmlWriter.WriteElementString("Name", performer.Name);
        }

        /// <summary>
        /// AMG AlbumInfo 를 Xml 로 변환처리한다
        /// </summary>
        private void WriteSimpleAlbumInfoXML(Album album, XmlWriter xmlWriter, bool isLargeSizeArtwork, bool isAlbumArtDownload)
        {
            // Writes the summary fields into the element the caller has open; callers use
            // AlbumSimpleInfo or SimilarAlbum as the wrapper.
            xmlWriter.WriteElementString("AlbumID", album.Id);
            xmlWriter.WriteElementString("Title", album.Title);
            // Rating is written with ToString and parsed back with int.Parse, so it must stay
            // numeric text.
            xmlWriter.WriteElementString("Rating", album.Rating.ToString());

            // The artist's ID and Name go inside an Artist element, which every album summary
            // reader looks for.
            xmlWriter.WriteStartElement("Artist");
            WriteSimplePerformerInfo(album.Artist, xmlWriter);
            xmlWriter.WriteEndElement();

            // Boolean ToString gives "True" or "False"; lowercasing gives "true" or "false", the
            // XML boolean form, which bool.Parse on the reading side also accepts.
            xmlWriter.WriteElementString("IsPick", album.IsAMGPick.ToString().ToLowerInvariant());

            string imageUri = album.ImageUri;
            // No Artwork element is written for a null or empty URI, so readers find none and
            // leave ImageUri unset.
            if (!string.IsNullOrEmpty(imageUri))
            {
                // The whole URI is lowercased before the size swap so the "/cov75/" segment
                // matches whatever its original case was; the written URI is lowercase even when
                // no swap happens.
                imageUri = imageUri.ToLowerInvariant();

                if (isLargeSizeArtwork)
                {
                    // For example, a URI containing "/cov75/" comes out containing "/cov250/"; a
                    // URI without that segment is written unchanged apart from case.
                    imageUri = imageUri.Replace("/cov75/", "/cov250/");
                }

                xmlWriter.WriteStartElement("Artwork");

                // The URI is stored as an attribute, not as element text; all three readers take
                // it from Attributes["uri"].
                xmlWriter.WriteAttributeString("uri", imageUri);
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// AMG 의 PerformerInfo 를 AMGPerformerInfo 로 변경처리한다.
        /// </summary>
        /// <param name="performerInfo"></param>
        /// <returns></returns>
        public IAMGPerformerInfo ConvertToPerformerInfo(global::AMG.Lasso.Performer performerInfo)
        {
            // A null performer gives null, and callers looping over nested lists add that null to
            // the target list as it is.
            if (performerInfo == null)
            {
                return null;
            }

            // Scalar fields are copied first; the nested lists that follow are filled by recursive
            // conversion.
            IAMGPerformerInfo info = new AMGPerformerInfo();
            info.Biography = performerInfo.Biography;
            info.Culture = performerInfo.Culture;
            info.Id = performerInfo.Id;
            info.KeyName = performerInfo.KeyName;
            info.Name = performerInfo.Name;
            info.NameYomi = performerInfo.NameYomi;

            info.ImageUri = performerInfo.ImageUri;

            // Similar, influence, follower and member performers are each converted by calling
            // this method again, so each brings its own nested lists along.
            foreach (var similarPerformeInfo in performerInfo.Similar)
            {
                IAMGPerformerInfo tmp = ConvertToPerformerInfo(similarPerformeInfo);
                info.Similar.Add(tmp);
            }
            foreach (var influencePerformerInfo in performerInfo.Influences)
            {
                IAMGPerformerInfo tmp = ConvertToPerformerInfo(influencePerformerInfo);
                info.Influences.Add(tmp);
            }
            foreach (var followerPerformerInfo in performerInfo.Followers)
            {
                IAMGPerformerInfo tmp = ConvertToPerformerInfo(followerPerformerInfo);
                info.Followers.Add(tmp);
            }

            // Albums are converted with bExcept false, so each one also carries its discs, tracks
            // and similar albums.
            foreach (var album in performerInfo.Albums)
            {
                IAMGAlbumInfo tmp = ConvertToAlbumInfo(album, false);
                info.Albums.Add(tmp);
            }


            info.BirthDate = performerInfo.BirthDate;
            info.DeathDate = performerInfo.DeathDate;
            info.ImageUri = performerInfo.ImageUri;
            info.Genre = performerInfo.Genre;
            // The cast works only when YearsActive already implements IList<string>; any other
            // collection type throws InvalidCastException.
            info.YearsActive = (IList<string>)performerInfo.YearsActive;

            // Styles are copied into new StyleInfo objects that hold only Id and Name.
            foreach (var style in performerInfo.Styles)
            {
                IStyleInfo tmp = new StyleInfo();
                tmp.Id = style.Id;
                tmp.Name = style.Name;
                info.Styles.Add(tmp);
            }

            foreach (var member in performerInfo.Members)
            {
                IAMGPerformerInfo tmp = ConvertToPerformerInfo(member);
                info.Members.Add(tmp);
            }

            return info;
        }

        /// <summary>
        /// AMG 의 AlbumInfo 를 AMGAlbumInfo 로 변경처리한다.
        /// </summary>
        /// <param name="albumInfo"></param>
        /// <param name="bExcept"></param>
        /// <returns></returns>
        public IAMGAlbumInfo ConvertToAlbumInfo(Album albumInfo, bool bExcept)
        {
            // A null album gives null; disc and similar-album conversions below can therefore add
            // nulls to their lists.
            if (albumInfo == null)
            {
                return null;
            }

            IAMGAlbumInfo info = new AMGAlbumInfo();

            // The artist goes through ConvertToPerformerInfo, so a null artist leaves Artist null.
            info.Artist = ConvertToPerformerInfo(albumInfo.Artist);
            info.Copyright = albumInfo.Copyright;
            info.Culture = albumInfo.Culture;
            info.Date = albumInfo.Date;
            info.Genre = albumInfo.Genre;
            info.Id = albumInfo.Id;
            info.ImageUri = albumInfo.ImageUri;
            info.IsAMGPick = albumInfo.IsAMGPick;
            info.KeyName = albumInfo.KeyName;
            info.Length = albumInfo.Length;
            info.Name = albumInfo.Name;
            info.NameYomi = albumInfo.NameYomi;
            info.Rating = albumInfo.Rating;
            info.Review = albumInfo.Review;
            info.Title = albumInfo.Title;
            info.DiscCount = albumInfo.DiscCount;

            // Styles, themes and tones are each copied into new info objects holding only Id and
            // Name.
            foreach (var style in albumInfo.Styles)
            {
                IStyleInfo tmp = new StyleInfo();
                tmp.Id = style.Id;
                tmp.Name = style.Name;
                info.Styles.Add(tmp);
            }

            foreach (var theme in albumInfo.Themes)
            {
                IThemeInfo tmp = new ThemeInfo();
                tmp.Id = theme.Id;
                tmp.Name = theme.Name;
                info.Themes.Add(tmp);
            }

            foreach (var tone in albumInfo.Tones)
            {
                IToneInfo tmp = new ToneInfo();
                tmp.Id = tone.Id;
                tmp.Name = tone.Name;
                info.Tones.Add(tmp);
            }

            // Each credit's performer is converted in full by ConvertToPerformerInfo, not just its
            // ID and Name.
            foreach (var credit in albumInfo.Credits)
            {
                IAlbumCreditInfo tmp = new AlbumCreditInfo();
                tmp.Id = credit.Id;
                tmp.Role = credit.Role;
                tmp.Performer = ConvertToPerformerInfo(credit.Performer);
                info.Credits.Add(tmp);
            }

            foreach (var release in albumInfo.Releases)
            {
                IAlbumReleaseInfo tmp = new AlbumReleaseInfo();
                // The release's Album value is assigned as it is, without conversion; the other
                // release fields are copied one to one.
                tmp.Album = release.Album;
                tmp.Date = release.Date;
                tmp.Label = release.Label;
                tmp.Media = release.Media;
                tmp.Upc = release.Upc;
                info.Releases.Add(tmp);
            }

            // When bExcept is true, discs and similar albums are skipped. The calls for a disc's
            // album and for each similar album pass true, so those nested albums carry no discs or
            // similar albums of their own.
            if (!bExcept)
            {
                foreach (var disc in albumInfo.Discs)
                {
                    IAlbumDiscInfo tmp = new AlbumDiscInfo();
                    // The disc's own album is converted with bExcept true, so it brings no discs
                    // back into this disc.
                    tmp.Album = ConvertToAlbumInfo(disc.Album, true);
                    tmp.Length = disc.Length;
                    tmp.Number = disc.Number;
                    foreach (var track in disc.Tracks)
                    {
                        // Each track is converted by ConvertToTrackInfo, which also converts its
                        // performers and composers.
                        IAMGTrackInfo tmpTrack = ConvertToTrackInfo(track);
                        tmp.Tracks.Add(tmpTrack);
                    }
                    info.Discs.Add(tmp);
                }
                foreach (var album in albumInfo.Similar)
                {
                    IAMGAlbumInfo tmp = ConvertToAlbumInfo(album, true);
                    info.Similar.Add(tmp);
                }
            }

            return info;
        }

        /// <summary>
        /// AMG 의 TrackInfo 를 AMGTrackInfo 로 변경처리한다.
        /// </summary>
        /// <param name="trackInfo"></param>
        /// <returns></returns>
        public IAMGTrackInfo ConvertToTrackInfo(global::AMG.Lasso.Track trackInfo)
        {
            // A null track gives null, which the disc loop in ConvertToAlbumInfo adds to the
            // disc's track list.
            if (trackInfo == null)
            {
                return null;
            }

            IAMGTrackInfo info = new AMGTrackInfo();

            info.Number = trackInfo.Number;
            info.Culture = trackInfo.Culture;
            // The library Genre object is assigned as it is, not copied.
            info.Genre = trackInfo.Genre;
            info.Id = trackInfo.Id;
            info.IsAMGPick = trackInfo.IsAMGPick;
            info.Isrc = trackInfo.Isrc;
            info.KeyName = trackInfo.KeyName;
            info.Length = trackInfo.Length;
            info.Name = trackInfo.Name;
            info.NameYomi = trackInfo.NameYomi;
            info.Title = trackInfo.Title;

            // Performers and composers are converted in full by ConvertToPerformerInfo, including
            // each one's nested lists.
            foreach (var performer in trackInfo.Performers)
            {
                IAMGPerformerInfo tmp = ConvertToPerformerInfo(performer);
                info.Performers.Add(tmp);
            }

            foreach (var performer in trackInfo.Composers)
            {
                IAMGPerformerInfo tmp = ConvertToPerformerInfo(performer);
                info.Composers.Add(tmp);
            }

            return info;

        }

        /// <summary>
        /// string 의 xml 을 AMGPerformerInfo 로 변경처리한다.
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public IAMGPerformerInfo GetPerformerInfo(string xml)
        {
            // The result object is built before parsing; if no Performer element is found it is
            // dropped and null is returned.
            IAMGPerformerInfo info = new AMGPerformerInfo();

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver set, loading the string does not fetch external resources such as
            // DTDs.
            xmlDoc.XmlResolver = null;
            // Malformed XML makes LoadXml throw XmlException, which is not caught here and reaches
            // the caller.
            xmlDoc.LoadXml(xml);

            // GetElementsByTagName searches the whole document and the first match is used; in XML
            // from ConvertPerformerInfoToXml that match is the root.
            XmlNodeList performerNodeList = xmlDoc.GetElementsByTagName("Performer");
            if (performerNodeList.Count <= 0)
            {
                return null;
            }

            XmlNode performerNode = performerNodeList[0];

            ////////////////////////
            /// PerformerSimpleInfo
            ////////////////////////
            if (performerNode["PerformerSimpleInfo"] != null)
            {
                XmlNode simpleInfo = performerNode["PerformerSimpleInfo"];

                if (simpleInfo["ID"] != null)
                {
                    // IDs are read with InnerXml and names with InnerText. InnerText decodes
                    // entity references, so a name stored as "A &amp; B" comes back as "A & B",
                    // while an ID keeps any escaped form.
                    info.Id = simpleInfo["ID"].InnerXml;
                }

                if (simpleInfo["Name"] != null)
                {
                    info.Name = simpleInfo["Name"].InnerText;
                }
            }

            ///////////////////////
            /// Biography
            ///////////////////////
            if (performerNode["Biography"] != null)
            {
                // Biography comes from InnerXml without filtering, so characters escaped by the
                // writer stay as entity references.
                info.Biography = performerNode["Biography"].InnerXml;
            }

            ////////////////////////
            /// Albums
            ////////////////////////
            if (performerNode["Albums"] != null)
            {
                // ChildNodes can include whitespace or other nodes; the name check keeps only
                // AlbumSimpleInfo elements.
                XmlNodeList albumsList = performerNode["Albums"].ChildNodes;
                foreach (XmlNode album in albumsList)
                {
                    if (album.Name == "AlbumSimpleInfo")
                    {
                        IAMGAlbumInfo tmpAlbumInfo = new AMGAlbumInfo();

                        if (album["AlbumID"] != null)
                        {
                            tmpAlbumInfo.Id = album["AlbumID"].InnerXml;
                        }

                        if (album["Title"] != null)
                        {
                            // Titles read with InnerXml go through GetFilteredString; for example,
                            // the stored text "Rock &amp; Roll" becomes "Rock & Roll".
                            tmpAlbumInfo.Title = GetFilteredString(album["Title"].InnerXml);
                        }

                        if (album["Rating"] != null)
                        {
                            // int.Parse throws FormatException on non-numeric text, and nothing
                            // here catches it.
                            tmpAlbumInfo.Rating = int.Parse(album["Rating"].InnerXml);
                        }

                        if (album["IsPick"] != null)
                        {
                            // bool.Parse accepts "true" and "false" in any letter case and throws
                            // on anything else.
                            tmpAlbumInfo.IsAMGPick = bool.Parse(album["IsPick"].InnerXml);
                        }

                        if (album["Artist"] != null)
                        {
                            XmlNode artistNode = album["Artist"];

                            IAMGPerformerInfo tmpPerformerInfo = new AMGPerformerInfo();
                            if (artistNode["ID"] != null)
                            {
                                tmpPerformerInfo.Id = artistNode["ID"].InnerXml;
                            }
                            if (artistNode["Name"] != null)
                            {
                                tmpPerformerInfo.Name = artistNode["Name"].InnerText;
                            }
                            tmpAlbumInfo.Artist = tmpPerformerInfo;
                        }

                        if (album["Artwork"] != null)
                        {
                            // The URI is the lowercased, possibly size-swapped value that
                            // WriteSimpleAlbumInfoXML put in the uri attribute.
                            tmpAlbumInfo.ImageUri = album["Artwork"].Attributes["uri"].InnerXml;
                        }

                        info.Albums.Add(tmpAlbumInfo);
                    }
                }
            }

            ////////////////////////
            /// SimilarArtists
            ////////////////////////
            if (performerNode["SimilarArtists"] != null)
            {
                // Similar artists carry ID and Name directly inside SimilarArtist, with no
                // PerformerSimpleInfo wrapper.
                XmlNodeList similarsList = performerNode["SimilarArtists"].ChildNodes;
                foreach (XmlNode similarArtist in similarsList)
                {
                    if (similarArtist.Name == "SimilarArtist")
                    {
                        IAMGPerformerInfo tmpPerformerInfo = new AMGPerformerInfo();
                        if (similarArtist["ID"] != null)
                        {
                            tmpPerformerInfo.Id = similarArtist["ID"].InnerXml;
                        }
                        if (similarArtist["Name"] != null)
                        {
                            tmpPerformerInfo.Name = similarArtist["Name"].InnerText;
                        }
                        info.Similar.Add(tmpPerformerInfo);
                    }
                }
            }

            ////////////////////////
            /// InfluenceArtists
            ////////////////////////
            if (performerNode["InfluenceArtists"] != null)
            {
                // Influences are read from InfluenceArtist elements, in the same ID and Name
                // shape.
                XmlNodeList influenceList = performerNode["InfluenceArtists"].ChildNodes;
                foreach (XmlNode influenceArtist in influenceList)
                {
                    if (influenceArtist.Name == "InfluenceArtist")
                    {
                        IAMGPerformerInfo tmpPerformerInfo = new AMGPerformerInfo();
                        if (influenceArtist["ID"] != null)
                        {
                            tmpPerformerInfo.Id = influenceArtist["ID"].InnerXml;
                        }
                        if (influenceArtist["Name"] != null)
                        {
                            tmpPerformerInfo.Name = influenceArtist["Name"].InnerText;
                        }
                        info.Influences.Add(tmpPerformerInfo);
                    }
                }
            }

            //////////////////////////
            /// Followers
            //////////////////////////
            if (performerNode["Followers"] != null)
            {
                // Followers are read from Follower elements, in the same ID and Name shape.
                XmlNodeList followerList = performerNode["Followers"].ChildNodes;
                foreach (XmlNode follower in followerList)
                {
                    if (follower.Name == "Follower")
                    {
                        IAMGPerformerInfo tmpPerformerInfo = new AMGPerformerInfo();
                        if (follower["ID"] != null)
                        {
                            tmpPerformerInfo.Id = follower["ID"].InnerXml;
                        }
                        if (follower["Name"] != null)
                        {
                            tmpPerformerInfo.Name = follower["Name"].InnerText;
                        }
                        info.Followers.Add(tmpPerformerInfo);
                    }
                }
            }

            // Fields missing from the XML keep the defaults of a new AMGPerformerInfo. No count
            // limit is applied on reading; the ten-per-list cap comes only from the writer.
            return info;
        }

        /// <summary>
        /// string 의 xml 을 AMGAlbumInfo 로 변경처리한다.
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public IAMGAlbumInfo GetAlbumInfo(string xml)
        {
            // The result object is built before parsing and is dropped in favour of null when no
            // Album element exists.
            IAMGAlbumInfo info = new AMGAlbumInfo();

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver set, loading the string does not fetch external resources such as
            // DTDs.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xml);

            // Takes the first Album element in document order, which is the root in XML written by
            // ConvertAlbumInfoToXml.
            XmlNodeList albumNodeList = xmlDoc.GetElementsByTagName("Album");
            if (albumNodeList.Count <= 0)
            {
                return null;
            }

            XmlNode albumNode = albumNodeList[0];

            ////////////////////////
            /// Album Simple Info
            /////////////////////////
            if (albumNode["AlbumSimpleInfo"] != null)
            {
                XmlNode albumSimpleInfo = albumNode["AlbumSimpleInfo"];

                if (albumSimpleInfo["AlbumID"] != null)
                {
                    // The album ID is taken as InnerXml, unfiltered.
                    info.Id = albumSimpleInfo["AlbumID"].InnerXml;
                }
                if (albumSimpleInfo["Title"] != null)
                {
                    // The title is decoded by GetFilteredString, so "&amp;" in the stored text
                    // becomes "&".
                    info.Title = GetFilteredString(albumSimpleInfo["Title"].InnerXml);
                }
                if (albumSimpleInfo["Rating"] != null)
                {
                    // A non-numeric Rating throws FormatException from int.Parse.
                    info.Rating = int.Parse(albumSimpleInfo["Rating"].InnerXml);
                }
                if (albumSimpleInfo["Artist"] != null)
                {
                    XmlNode artistNode = albumSimpleInfo["Artist"];
                    IAMGPerformerInfo tmpPerformerInfo = new AMGPerformerInfo(artistNode["ID"].InnerXml, artistNode["Name"].InnerXml);
                    if (artistNode["ID"] != null)
                    {
                        tmpPerformerInfo.Id = artistNode["ID"].InnerXml;
                    }
                    if (artistNode["Name"] != null)
                    {
                        tmpPerformerInfo.Name = artistNode["Name"].InnerText;
                    }
                    info.Artist = tmpPerformerInfo;
                }
                if (albumSimpleInfo["IsPick"] != null)
                {
                    // Reads back the lowercase "true" or "false" that the writer produced.
                    info.IsAMGPick = bool.Parse(albumSimpleInfo["IsPick"].InnerXml);
                }
                if (albumSimpleInfo["Artwork"] != null)
                {
                    // The URI comes from the uri attribute, already lowercased and possibly
                    // switched to the large size when it was written.
                    info.ImageUri = albumSimpleInfo["Artwork"].Attributes["uri"].InnerXml;
                }
            }

            ////////////////////////
            /// GenreDesc
            ////////////////////////
            Genre genre = new Genre();
            // A Genre object is always assigned, even when GenreDesc is absent; only its
            // Description is filled, from the filtered converter text.
            if (albumNode["GenreDesc"] != null)
            {
                genre.Description = GetFilteredString(albumNode["GenreDesc"].InnerXml);
            }
            info.Genre = genre;

            //////////////////////////
            /// Review
            //////////////////////////
            if (albumNode["Review"] != null)
            {
                info.Review = GetFilteredString(albumNode["Review"].InnerXml);
            }


            //////////////////////////
            /// Copyright
            //////////////////////////
            if (albumNode["Copyright"] != null)
            {
                info.Copyright = GetFilteredString(albumNode["Copyright"].InnerXml);
            }

            //////////////////////////
            /// Date
            //////////////////////////
            if (albumNode["Date"] != null)
            {
                info.Date = albumNode["Date"].InnerXml;
            }

            //////////////////////////
            /// TotalMediaCount
            //////////////////////////
            if (albumNode["DiscCount"] != null)
            {
                // DiscCount must be integer text or int.Parse throws.
                info.DiscCount = int.Parse(albumNode["DiscCount"].InnerXml);
            }


            ////////////////////////
            /// Releases
            ////////////////////////
            if (albumNode["Releases"] != null)
            {
                // Each Release element restores only Media and Label, the two fields the writer
                // stores.
                XmlNodeList releaseList = albumNode["Releases"].ChildNodes;
                foreach (XmlNode release in releaseList)
                {
                    if (release.Name == "Release")
                    {
                        IAlbumReleaseInfo tmpAlbumReleaseInfo = new AlbumReleaseInfo();
                        if (release["Media"] != null)
                        {
                            tmpAlbumReleaseInfo.Media = release["Media"].InnerXml;
                        }
                        if (release["Label"] != null)
                        {
                            tmpAlbumReleaseInfo.Label = release["Label"].InnerXml;
                        }
                        info.Releases.Add(tmpAlbumReleaseInfo);
                    }
                }
            }

            ////////////////////////
            /// Credits
            ////////////////////////
            if (albumNode["Credits"] != null)
            {
                // Each Credit restores Id, Role and, when present, a Performer holding only ID and
                // Name.
                XmlNodeList creditList = albumNode["Credits"].ChildNodes;
                foreach (XmlNode credit in creditList)
                {
                    if (credit.Name == "Credit")
                    {
                        IAlbumCreditInfo tmpAlbumCreditInfo = new AlbumCreditInfo();
                        if (credit["CreditID"] != null)
                        {
                            tmpAlbumCreditInfo.Id = credit["CreditID"].InnerXml;
                        }
                        if (credit["Role"] != null)
                        {
                            tmpAlbumCreditInfo.Role = credit["Role"].InnerXml;
                        }

                        if (credit["PerformerSimpleInfo"] != null)
                        {
                            XmlNode performerNode = credit["PerformerSimpleInfo"];
                            IAMGPerformerInfo tmpPerformerInfo = new AMGPerformerInfo();
                            if (performerNode["ID"] != null)
                            {
                                tmpPerformerInfo.Id = performerNode["ID"].InnerXml;
                            }
                            if (performerNode["Name"] != null)
                            {
                                tmpPerformerInfo.Name = performerNode["Name"].InnerText;
                            }
                            tmpAlbumCreditInfo.Performer = tmpPerformerInfo;
                        }
                        info.Credits.Add(tmpAlbumCreditInfo);
                    }
                }
            }

            ////////////////////////
            /// Discs
            ////////////////////////
            if (albumNode["Discs"] != null)
            {
                // Each Disc restores its length, number and tracks; the disc's own album is not in
                // the XML and stays unset.
                XmlNodeList discList = albumNode["Discs"].ChildNodes;
                foreach (XmlNode disc in discList)
                {
                    if (disc.Name == "Disc")
                    {
                        IAlbumDiscInfo tmpAlbumDiscInfo = new AlbumDiscInfo();
                        if (disc["TotalRunningTime"] != null)
                        {
                            // TotalRunningTime and CurrentMediaNumber are parsed with int.Parse
                            // and throw on non-numeric text.
                            tmpAlbumDiscInfo.Length = int.Parse(disc["TotalRunningTime"].InnerXml);
                        }
                        if (disc["CurrentMediaNumber"] != null)
                        {
                            tmpAlbumDiscInfo.Number = int.Parse(disc["CurrentMediaNumber"].InnerXml);
                        }
                        if (disc["Tracks"] != null)
                        {
                            XmlNodeList trackList = disc["Tracks"].ChildNodes;
                            foreach (XmlNode trackNode in trackList)
                            {
                                if (trackNode.Name == "Track")
                                {
                                    // Each Track under a disc is rebuilt inline, field by field,
                                    // in the same element layout as WriteTrackInfoXML.
                                    IAMGTrackInfo tmp = new AMGTrackInfo();
                                    if (trackNode["TrackID"] != null)
                                    {
                                        tmp.Id = trackNode["TrackID"].InnerXml;
                                    }
                                    if (trackNode["Title"] != null)
                                    {
                                        // Track titles here are read as plain text, so entity
                                        // references come back decoded.
                                        tmp.Title = trackNode["Title"].InnerText;
                                    }
                                    if (trackNode["Number"] != null)
                                    {
                                        // Track numbers must be integer text, or int.Parse throws.
                                        tmp.Number = int.Parse(trackNode["Number"].InnerXml);
                                    }

                                    // The track genre holds only the Description text from
                                    // GenreDesc, taken with InnerXml and not filtered.
                                    global::AMG.Lasso.Genre tmpGenre = new global::AMG.Lasso.Genre();

                                    if (trackNode["GenreDesc"] != null)
                                    {
                                        tmpGenre.Description = trackNode["GenreDesc"].InnerXml;
                                    }
                                    tmp.Genre = tmpGenre;

                                    if (trackNode["PlayLength"] != null)
                                    {
                                        // PlayLength is parsed with int.Parse; IsPick uses
                                        // bool.Parse on the lowercase text.
                                        tmp.Length = int.Parse(trackNode["PlayLength"].InnerXml);
                                    }
                                    if (trackNode["IsPick"] != null)
                                    {
                                        tmp.IsAMGPick = bool.Parse(trackNode["IsPick"].InnerXml);
                                    }
                                    if (trackNode["ISRC"] != null)
                                    {
                                        tmp.Isrc = trackNode["ISRC"].InnerXml;
                                    }

                                    /////////////////////////
                                    /// Composers
                                    /////////////////////////
                                    if (trackNode["Composers"] != null)
                                    {
                                        // Only Composer children are taken, each restored with ID
                                        // and Name.
                                        XmlNodeList composerList = trackNode["Composers"].ChildNodes;
                                        foreach (XmlNode composer in composerList)
                                        {
                                            if (composer.Name == "Composer")
                                            {
                                                IAMGPerformerInfo tmpPerformerInfo = new AMGPerformerInfo();
                                                if (composer["ID"] != null)
                                                {
                                                    tmpPerformerInfo.Id = composer["ID"].InnerXml;
                                                }
                                                if (composer["Name"] != null)
                                                {
                                                    tmpPerformerInfo.Name = composer["Name"].InnerText;
                                                }
                                                tmp.Composers.Add(tmpPerformerInfo);
                                            }
                                        }
                                    }
                                        
                                    /////////////////////////
                                    /// Performers
                                    /////////////////////////
                                    if (trackNode["Performers"] != null)
                                    {
                                        // Performers are stored as PerformerSimpleInfo children,
                                        // and only those are taken.
                                        XmlNodeList performerList = trackNode["Performers"].ChildNodes;
                                        foreach (XmlNode performer in performerList)
                                        {
                                            if (performer.Name == "PerformerSimpleInfo")
                                            {
                                                IAMGPerformerInfo tmpPerformerInfo = new AMGPerformerInfo();
                                                if (performer["ID"] != null)
                                                {
                                                    tmpPerformerInfo.Id = performer["ID"].InnerXml;
                                                }
                                                if (performer["Name"] != null)
                                                {
                                                    tmpPerformerInfo.Name = performer["Name"].InnerText;
                                                }
                                                tmp.Performers.Add(tmpPerformerInfo);
                                            }
                                        }
                                    }
                                    tmpAlbumDiscInfo.Tracks.Add(tmp);
                                }
                            }
                        }

                        // The disc is added even when it has no Tracks element, in which case its
                        // track list stays empty.
                        info.Discs.Add(tmpAlbumDiscInfo);
                    }
                }
            }

            ////////////////////////
            /// Styles
            ////////////////////////
            if (albumNode["Styles"] != null)
            {
                // Style IDs and names are read with InnerXml and no filtering.
                XmlNodeList styleList = albumNode["Styles"].ChildNodes;
                foreach (XmlNode styleNode in styleList)
                {
                    if (styleNode.Name == "Style")
                    {
                        IStyleInfo tmpStyleInfo = new StyleInfo();
                        if (styleNode["StyleID"] != null)
                        {
                            tmpStyleInfo.Id = styleNode["StyleID"].InnerXml;
                        }
                        if (styleNode["Name"] != null)
                        {
                            tmpStyleInfo.Name = styleNode["Name"].InnerXml;
                        }
                        info.Styles.Add(tmpStyleInfo);
                    }
                }
            }

            ////////////////////////
            /// Tones
            ////////////////////////
            if (albumNode["Tones"] != null)
            {
                XmlNodeList toneList = albumNode["Tones"].ChildNodes;
                foreach (XmlNode toneNode in toneList)
                {
                    if (toneNode.Name == "Tone")
                    {
                        // Tones are restored the same way as styles, with ToneID and Name.
                        IToneInfo tmpStyleInfo = new ToneInfo();
                        if (toneNode["ToneID"] != null)
                        {
                            tmpStyleInfo.Id = toneNode["ToneID"].InnerXml;
                        }
                        if (toneNode["Name"] != null)
                        {
                            tmpStyleInfo.Name = toneNode["Name"].InnerXml;
                        }
                        info.Tones.Add(tmpStyleInfo);
                    }
                }
            }

            ////////////////////////
            /// Similar
            ////////////////////////
            if (albumNode["SimilarAlbums"] != null)
            {
                // Similar albums have their summary fields directly under SimilarAlbum, matching
                // how the writer places them.
                XmlNodeList similarList = albumNode["SimilarAlbums"].ChildNodes;
                foreach (XmlNode similarNode in similarList)
                {
                    if (similarNode.Name == "SimilarAlbum")
                    {
                        IAMGAlbumInfo tmpAlbumInfo = new AMGAlbumInfo();
                        if (similarNode["AlbumID"] != null)
                        {
                            tmpAlbumInfo.Id = similarNode["AlbumID"].InnerXml;
                        }
                        if (similarNode["Title"] != null)
                        {
                            // Similar album titles are decoded by GetFilteredString, like the main
                            // album title.
                            tmpAlbumInfo.Title = GetFilteredString(similarNode["Title"].InnerXml);
                        }
                        if (similarNode["Rating"] != null)
                        {
                            tmpAlbumInfo.Rating = int.Parse(similarNode["Rating"].InnerXml);
                        }
                        if (similarNode["Artist"] != null)
                        {
                            XmlNode artistNode = similarNode["Artist"];
                            IAMGPerformerInfo tmpPerformerInfo = new AMGPerformerInfo();
                            if (artistNode["ID"] != null)
                            {
                                tmpPerformerInfo.Id = artistNode["ID"].InnerXml;
                            }
                            if (artistNode["Name"] != null)
                            {
                                tmpPerformerInfo.Name = artistNode["Name"].InnerText;
                            }
                            tmpAlbumInfo.Artist = tmpPerformerInfo;
                        }
                        if (similarNode["IsPick"] != null)
                        {
                            tmpAlbumInfo.IsAMGPick = bool.Parse(similarNode["IsPick"].InnerXml);
                        }
                        if (similarNode["Artwork"] != null)
                        {
                            tmpAlbumInfo.ImageUri = similarNode["Artwork"].Attributes["uri"].InnerXml;
                        }
                        info.Similar.Add(tmpAlbumInfo);
                    }
                }
            }
            

            ///////////////////////
            /// Theme
            //////////////////////
            if (albumNode["Themes"] != null)
            {
                // Each theme's name is the Theme element's own content; Id is left unset because
                // the writer never stores it.
                XmlNodeList themeList = albumNode["Themes"].ChildNodes;
                foreach (XmlNode themeNode in themeList)
                {
                    if (themeNode.Name == "Theme")
                    {
                        IThemeInfo tmpThemeInfo = new ThemeInfo();
                        tmpThemeInfo.Name = themeNode.InnerXml;
                        info.Themes.Add(tmpThemeInfo);
                    }
                }
            }

            // Fields absent from the XML keep the defaults of a new AMGAlbumInfo; Genre is always
            // a non-null object.
            return info;
        }

        /// <summary>
        /// string 의 xml 을 AMGTrackInfo 로 변경처리한다.
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public IAMGTrackInfo GetTrackInfo(string xml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver set, loading the string does not fetch external resources such as
            // DTDs.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xml);

            // The first Track element in document order is used; given album XML, that is the
            // first track of the first disc.
            XmlNodeList trackNodeList = xmlDoc.GetElementsByTagName("Track");
            // The result is built before the check and dropped in favour of null when no Track
            // element exists.
            IAMGTrackInfo tmpTrackInfo = new AMGTrackInfo();
            if (trackNodeList.Count <= 0)
            {
                return null;
            }

            XmlNode trackNode = trackNodeList[0];
            if (trackNode["TrackID"] != null)
            {
                tmpTrackInfo.Id = trackNode["TrackID"].InnerXml;
            }
            if (trackNode["Title"] != null)
            {
                // This reader decodes the title with GetFilteredString from InnerXml, while the
                // album reader takes track titles with InnerText.
                tmpTrackInfo.Title = GetFilteredString(trackNode["Title"].InnerXml);
            }

            global::AMG.Lasso.Genre tmpGenre = new global::AMG.Lasso.Genre();
            if (trackNode["GenreDesc"] != null)
            {
                // Only the genre Description is restored, from the raw InnerXml of GenreDesc.
                tmpGenre.Description = trackNode["GenreDesc"].InnerXml;
            }
            tmpTrackInfo.Genre = tmpGenre;

            if (trackNode["PlayLength"] != null)
            {
                // PlayLength and IsPick go through int.Parse and bool.Parse and throw on malformed
                // text.
                tmpTrackInfo.Length = int.Parse(trackNode["PlayLength"].InnerXml);
            }
            if (trackNode["IsPick"] != null)
            {
                tmpTrackInfo.IsAMGPick = bool.Parse(trackNode["IsPick"].InnerXml);
            }
            if (trackNode["ISRC"] != null)
            {
                tmpTrackInfo.Isrc = trackNode["ISRC"].InnerXml;
            }

            /////////////////////////
            /// Composers
            /////////////////////////
            if (trackNode["Composers"] != null)
            {
                // Only Composer children are taken, each with ID and Name.
                XmlNodeList composerList = trackNode["Composers"].ChildNodes;
                foreach (XmlNode composer in composerList)
                {
                    if (composer.Name == "Composer")
                    {
                        IAMGPerformerInfo tmpPerformerInfo = new AMGPerformerInfo();
                        if (composer["ID"] != null)
                        {
                            tmpPerformerInfo.Id = composer["ID"].InnerXml;
                        }
                        if (composer["Name"] != null)
                        {
                            tmpPerformerInfo.Name = composer["Name"].InnerText;
                        }
                        tmpTrackInfo.Composers.Add(tmpPerformerInfo);
                    }
                }

            }

            /////////////////////////
            /// Performers
            /////////////////////////
            if (trackNode["Performers"] != null)
            {
                // Only PerformerSimpleInfo children are taken, each with ID and Name.
                XmlNodeList performerList = trackNode["Performers"].ChildNodes;
                foreach (XmlNode performer in performerList)
                {
                    if (performer.Name == "PerformerSimpleInfo")
                    {
                        IAMGPerformerInfo tmpPerformerInfo = new AMGPerformerInfo();
                        if (performer["ID"] != null)
                        {
                            tmpPerformerInfo.Id = performer["ID"].InnerXml;
                        }
                        if (performer["Name"] != null)
                        {
                            tmpPerformerInfo.Name = performer["Name"].InnerText;
                        }
                        tmpTrackInfo.Performers.Add(tmpPerformerInfo);
                    }
                }
            }

            // Fields absent from the XML keep the defaults of a new AMGTrackInfo.
            return tmpTrackInfo;
        }

        /// <summary>
        /// Turns entity references that InnerXml leaves in text back into characters for the fields
        /// read that way; null or empty input gives an empty string rather than null.
        /// </summary>
        private string GetFilteredString(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            // For example, "Tom &amp; Jerry" becomes "Tom & Jerry", and "&lt;b&gt;" becomes "<b>"
            // after the next two replacements.
            value = value.Replace("&amp;", "&");
            value = value.Replace("&lt;", "<");
            value = value.Replace("&gt;", ">");
            value = value.Replace("&#35;", "&");
            // The XML quote entity becomes a plain double-quote character.
            value = value.Replace("&quot;", "\"");
            value = value.Replace("&#39;", "");

            return value;
        }
    }
}
