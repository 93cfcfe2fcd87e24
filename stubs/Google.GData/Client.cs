// Stand-in for the Google Data API client library (Google.GData.Client), which no registry serves.
// Feeds, batch data and the request settings; the contacts service behind them is the in-memory one of
// ContactsRequest (Google's server can't be reached from here).
using System;
using System.Collections.Generic;

namespace Google.GData.Client
{
    public enum GDataBatchOperationType
    {
        Default,
        insert,
        update,
        delete,
        query
    }

    public class ExtensionCollection<T> : List<T>
    {
    }

    public class GDataBatchError
    {
        public string Reason { get; set; }
    }

    public class GDataBatchStatus
    {
        public GDataBatchStatus()
        {
            Errors = new List<GDataBatchError>();
        }

        public int Code { get; set; }
        public string Reason { get; set; }
        public List<GDataBatchError> Errors { get; private set; }
    }

    /// <summary>What a batch does with one entry, and how it went.</summary>
    public class GDataBatchEntryData
    {
        public string Id { get; set; }
        public GDataBatchOperationType Type { get; set; }
        public GDataBatchStatus Status { get; set; }
    }

    public class AtomContent
    {
        public string Content { get; set; }
        public string Type { get; set; }
    }

    /// <summary>The addresses of a feed: its entries and its batch endpoint.</summary>
    public class AtomFeed
    {
        public string Feed { get; set; }
        public string Batch { get; set; }
    }

    /// <summary>The base of every entry (contact or group) of a feed.</summary>
    public class AbstractEntry
    {
        public string Id { get; set; }
        public string SelfUri { get; set; }
        public DateTime Updated { get; set; }
        public string Etag { get; set; }
    }

    public class Feed<T>
    {
        private readonly List<T> _entries;

        public Feed(AtomFeed atomFeed, List<T> entries)
        {
            AtomFeed = atomFeed;
            _entries = entries;
        }

        public AtomFeed AtomFeed { get; private set; }

        public int TotalResults
        {
            get { return _entries.Count; }
        }

        public IEnumerable<T> Entries
        {
            get { return _entries; }
        }
    }

    /// <summary>The application name and the account whose data the requests read and write.</summary>
    public class RequestSettings
    {
        public RequestSettings(string applicationName)
        {
            Application = applicationName;
        }

        public RequestSettings(string applicationName, string userName, string passWord)
            : this(applicationName)
        {
            UserName = userName;
            PassWord = passWord;
        }

        public RequestSettings(string applicationName, string authToken)
            : this(applicationName)
        {
            AuthToken = authToken;
        }

        public string Application { get; private set; }
        public string UserName { get; private set; }
        public string PassWord { get; private set; }
        public string AuthToken { get; private set; }

        /// <summary>Paging: 0 lists every entry.</summary>
        public int PageSize { get; set; }
        public bool AutoPaging { get; set; }
    }

    /// <summary>A query of a feed by its address.</summary>
    public class FeedQuery
    {
        public FeedQuery(string baseUri)
        {
            Uri = baseUri;
        }

        public string Uri { get; private set; }
    }

    /// <summary>Signing in to Google's account service, which can't be reached from here: it refuses.</summary>
    public class InvalidCredentialsException : Exception
    {
        public InvalidCredentialsException(string message)
            : base(message)
        {
        }
    }
}
