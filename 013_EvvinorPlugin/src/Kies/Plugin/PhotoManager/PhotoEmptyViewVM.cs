/*
 * Serves the empty-library screen: it exposes the add-files and add-folder commands it is given,
 * plus three messages built from resource templates with the image label filled in.
 */
using System.Windows.Input;
using Kies.MVVM;
using Kies.Locale.Resources;
using Kies.Interface.Util;
using Kies.UI.Dialogs;
using System.Windows;

namespace Kies.Plugin.PhotoManager
{
    public class PhotoEmptyViewVM : ViewModelBase
    {
        /// <summary>
        /// The templates are read once when the view model is built; each text property fills {0}
        /// with Res.MNU_Image on every read.
        /// </summary>
        string noAddedfile = Res.MSG_NoAddedFile;
        string easilyManage = Res.MSG_EasilyManage;
        string addToLibrary = Res.MSG_AddToLibrary;

        public PhotoEmptyViewVM(ICommand addFilesCommand,ICommand addFolderCommand)
        {
            AddFilesCommand = addFilesCommand;
            AddFolderCommand = addFolderCommand;
        }

        /// <summary>
        /// Clears both commands so the view model no longer holds references to them.
        /// </summary>
        public void DeInit()
        {
            this.AddFilesCommand = null;
            this.AddFolderCommand = null;
        }

        public ICommand AddFilesCommand
        {
            get;
            set;
        }


        public ICommand AddFolderCommand
        {
            get;
            set;
        } 
        /// <summary>
        /// Each read formats the template again, so no value is cached.
        /// </summary>
        public string NoAddedFile
        {
            get { return string.Format(noAddedfile, Res.MNU_Image); }
        }

        public string EasilyManage
        {
            get { return string.Format(easilyManage, Res.MNU_Image); }
        }

        public string AddToLibrary
        {
            get { return string.Format(addToLibrary, Res.MNU_Image); }
        }
    }
}
