// Stand-in for Microsoft.Office.Tools.Outlook (the VSTO runtime's Outlook add-in base): Outlook and the VSTO runtime can't run here.
// Start runs the steps that the runtime runs when Outlook loads the add-in (Initialize, InitializeDataBindings,
// FinishInitialization, which raises Startup through OnStartup); Stop runs OnShutdown, which raises Shutdown.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace Microsoft.Office.Tools.Outlook
{
    public class Factory : Microsoft.Office.Tools.Factory
    {
    }

    public interface IFormRegion
    {
    }

    public abstract class FormRegionCollectionBase : ReadOnlyCollection<IFormRegion>
    {
        protected FormRegionCollectionBase(IList<IFormRegion> list)
            : base(list)
        {
        }
    }

    public abstract class OutlookAddInBase
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly List<IFormRegion> _formRegions = new List<IFormRegion>();

        /// <summary>The host's services hand in the host items (the Outlook Application) by their type.</summary>
        protected OutlookAddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            _serviceProvider = serviceProvider;
        }

        public event EventHandler Startup;
        public event EventHandler Shutdown;

        protected IDataHost DataHost
        {
            get { return _serviceProvider.GetService(typeof(IDataHost)) as IDataHost; }
        }

        protected T GetHostItem<T>(Type type, string primaryCookie)
        {
            return (T)_serviceProvider.GetService(type);
        }

        /// <summary>The form regions that the host has opened for the add-in; this host opens none.</summary>
        public IList<IFormRegion> GetFormRegions()
        {
            return _formRegions;
        }

        protected void BeginInit()
        {
        }

        protected void EndInit()
        {
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void InitializeDataBindings()
        {
        }

        protected virtual void FinishInitialization()
        {
        }

        protected virtual void OnStartup()
        {
            if (Startup != null)
                Startup(this, EventArgs.Empty);
        }

        protected virtual void OnShutdown()
        {
            if (Shutdown != null)
                Shutdown(this, EventArgs.Empty);
        }

        /// <summary>What the host does when Outlook loads the add-in.</summary>
        public void Start()
        {
            Initialize();
            InitializeDataBindings();
            FinishInitialization();
        }

        /// <summary>What the host does when Outlook closes or unloads the add-in.</summary>
        public void Stop()
        {
            OnShutdown();
        }
    }
}
