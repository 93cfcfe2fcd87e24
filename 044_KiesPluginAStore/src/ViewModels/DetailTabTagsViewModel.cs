/*
 * Holds the tag list and a tag-selection command for a product detail tab. The constructor keeps
 * AStoreDetailSubRequestArgs as the current argument. LoadModel clears TagItems, marks the tab as
 * loading and passes the request to the base class. Activation restarts a load that is still
 * pending. Received models and tag clicks are not acted on here.
 */
using System;
using System.Windows.Input;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.MVVM;

namespace Kies.Plugin.AStore.ViewModels
{
    public class DetailTabTagsViewModel : PageItemViewModelBase
    {
        private TagList _tagItems;
        private RelayCommand _selectTagCommand;

        public ICommand SelectTagCommand 
        {
            get
            {
                if (_selectTagCommand == null)
                {
                    // Created on the first read and reused after that.
                    _selectTagCommand = new RelayCommand((param) => { OnTagItemClick(param); });
                }
                return _selectTagCommand;
            }
        }

        public TagList TagItems 
        {
            get
            {
                return this._tagItems;
            }
            set
            {
                _tagItems = value;
                // Raises change notification so the bound tag list clears when LoadModel sets it
                // to null.
                this.OnPropertyChanged("TagItems");
            }
        }
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
          
        }

        public override void LoadModel()
        {
            IsLoading = true;
            TagItems = null;
			
            base.LoadModel();
        }

        public override void Activate()
        {
            // On a later activation, a load still marked as loading is restarted before the base
            // activation runs.
            if (_isActivatedOnce)
            {
                if (IsLoading)
                {
                    this.LoadModel();
                }
            }

            base.Activate();
        }

        public override void DeActivate()
        {
            base.DeActivate();
        }
        protected override void OnDispose()
        {
            TagItems = null;
        }
        public DetailTabTagsViewModel(AStoreManagedArgs args)
        {
            // Arguments of another type leave _currentArgument as it was.
            AStoreDetailSubRequestArgs _args = args as AStoreDetailSubRequestArgs;
            if (_args != null)
            {
                _currentArgument = _args;
            }

        }

        private void OnTagItemClick(Object param)
        {

        }      
    }
}
