using com.elrotor.pc.allshare;

namespace com.elrotor.pc.allshare.media
{
    /// <summary>
    /// Represents content that can be play by <see cref="AVPlayer"/>
    /// </summary>
    /// <remarks>Content is immutable</remarks>
    /// @see AVPlayer#playlocalContent()
    /// @see AVPlayer#playProviderContent()
    /// 
    public class Content
    {
        /// <summary>
        /// All fields are set once in the constructor and have no setters, so a Content cannot
        /// change after it is built.
        /// </summary>
        private ContentType contentType;
        private string filepath;
        private long startingTime;

        /// <summary>
        /// Private so a Content can only be built from a LocalContentBuilder and a
        /// ContentInfoBuilder.
        /// </summary>
        private Content() { }

        /// <summary>
        /// This class is used to set information for the local content
        /// </summary>
        public class LocalContentBuilder
        {
            /// <summary>
            /// Stays null unless setLocalContent is called; Content copies whatever value is held
            /// when it is built.
            /// </summary>
            private string filepath;

            /// <summary>
            /// Constructor of LocalContentBuilder class
            /// </summary>
            public LocalContentBuilder()
            {
                filepath = null;
            }

            /// <summary>
            /// This function is used to set <code>filepath</code> of the content
            /// </summary>
            /// <param name="filepath">filepath to be set</param>
            /// <returns>LocalContentBuilder object</returns>
            public LocalContentBuilder setLocalContent(string filepath)
            {
                // Returns the builder itself so calls can be chained.
                this.filepath = filepath; return this;
            }

            /// <summary>
            /// This function is used to get the value of <code>filepath</code>
            /// </summary>
            /// <returns>file-path</returns>
            public string getFilepath()
            {
                return filepath;
            }
        }

        /// <summary>
        /// This class is used to get the information about the content which will be played
        /// </summary>
        public class ContentInfoBuilder
        {
            /// <summary>
            /// Defaults to 0 when setStartingTime is never called. No range check is made, so
            /// negative values pass through.
            /// </summary>
            private long startingTime;

            /// <summary>
            /// This function is used to set the value of <code>startingTime</code>
            /// </summary>
            /// <param name="time">starting time to be set</param>
            /// <returns>ContentInfoBuilder object</returns>
            public ContentInfoBuilder setStartingTime(long time)
            {
                startingTime = time; return this;
            }

            /// <summary>
            /// This function is used to get the value of <code>startingTime</code>
            /// </summary>
            /// <returns>the starting time</returns>
            public long getStartingTime()
            {
                return startingTime;
            }
        }

        /// <summary>
        /// Constructor of Content class
        /// </summary>
        /// <param name="builder">object of LocalContentBuilder class</param>
        /// <param name="info">object of ContentInfoBuilder</param>
        public Content(LocalContentBuilder builder, ContentInfoBuilder info)
        {
            // This constructor only ever produces local content.
            contentType = ContentType.LOCAL_CONTENT;
            // Both builders are read at once and must be non-null; later changes to a builder do
            // not affect this Content.
            filepath = builder.getFilepath();
            startingTime = info.getStartingTime();
        }

        /// <summary>
        /// This function is used to get <code>contentType</code> of the content
        /// </summary>
        /// <returns>the content type</returns>
        public ContentType getContentType()
        {
            return contentType;
        }

        /// <summary>
        /// This function is used to get <code>filepath</code> of the content
        /// </summary>
        /// <returns>filepath</returns>
        public string getFilepath()
        {
            return filepath;
        }

        /// <summary>
        /// This function is used to get <code>startingTime</code> of the content
        /// </summary>
        /// <returns>the starting time</returns>
        public long getStartingTime()
        {
            return startingTime;
        }
    }
}
