// Stand-in for Microsoft.VisualStudio.Tools.Applications.Runtime (the VSTO runtime): the runtime can't run here.
// The mark of an add-in's startup class and the cached-data host that its generated code asks for.
using System;

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    /// <summary>Marks the class that the host creates and starts when it loads the add-in.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
        public StartupObjectAttribute(int order)
        {
        }
    }

    /// <summary>The store of a document's cached data members; an Outlook add-in has no document and so none.</summary>
    public interface IDataHost
    {
        bool IsCacheInitialized { get; }
        void FillCachedData(object hostItem);
        void StartCaching(object hostItem, string memberName);
        void StopCaching(object hostItem, string memberName);
        bool IsCached(object hostItem, string memberName);
        bool NeedsFill(object hostItem, string memberName);
    }
}
