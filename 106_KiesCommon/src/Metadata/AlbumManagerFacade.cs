/*
 * Routes each artwork operation on an audio file to the manager that the parent
 * MetadataManagerFacade's factory resolves for that path from its audio manager map. Every method
 * repeats the same lookup on each call, with nothing cached. A manager that is missing, or that
 * does not implement IArtworkManager, counts as failure and the method returns false.
 */
using Kies.Interface.Multimedia.Metadata;
using System.Windows.Media.Imaging;
using Kies.Interface.Multimedia;
using System.Drawing;

namespace Kies.Common.Metadata
{
	public class AlbumManagerFacade : IArtworkManager
	{

		/// <summary>
		/// The constructor supplies this parent facade. Only its Factory and AudioManagerMap are
		/// used, and they are used on every call.
		/// </summary>
		private MetadataManagerFacade MetadataManager { get; set; }
		
        public AlbumManagerFacade(MetadataManagerFacade parent)
		{
			this.MetadataManager = parent;
		}

		public bool ResizeArtwork(string path, Size newSize, ID3_PictureType pictureType)
		{
			// The as cast yields null both when no manager is found and when the resolved manager
			// lacks artwork support, and both cases end in false.
			IArtworkManager manager = MetadataManager.Factory.GetManager(path, MetadataManager.Factory.AudioManagerMap) as IArtworkManager;
			if (manager == null)
				return false;

			// The caller's picture type is passed on and used for resizing.
			return manager.ResizeArtwork(path, newSize, pictureType);
		}	

		public bool RemoveArtwork(string path, ID3_PictureType pictureType)
		{
			IArtworkManager manager = MetadataManager.Factory.GetManager(path, MetadataManager.Factory.AudioManagerMap) as IArtworkManager;
			if (manager == null)
				return false;

			return manager.RemoveArtwork(path, pictureType);
		}

		public bool SetArtwork(string path, byte[] imageBuffer, ID3_PictureType pictureType)
		{
			IArtworkManager manager = MetadataManager.Factory.GetManager(path, MetadataManager.Factory.AudioManagerMap) as IArtworkManager;
			if (manager == null)
				return false;
            
			return manager.SetArtwork(path, imageBuffer, pictureType);
		}

		public bool SetArtwork(string path, BitmapImage image, ID3_PictureType pictureType)
		{
			IArtworkManager manager = MetadataManager.Factory.GetManager(path, MetadataManager.Factory.AudioManagerMap) as IArtworkManager;
			if (manager == null)
				return false;
            
			return manager.SetArtwork(path, image, pictureType);
		}

		/// <summary>
		/// When the lookup fails, the out buffer is set to null, so callers always get it assigned
		/// together with the false result.
		/// </summary>
		public bool GetArtwork(string path, out byte[] imgBuffer, ID3_PictureType pictureType)
		{		
			IArtworkManager manager = MetadataManager.Factory.GetManager(path, MetadataManager.Factory.AudioManagerMap) as IArtworkManager;
            if (manager != null)
            {
                return manager.GetArtwork(path, out imgBuffer, pictureType);
            }
            else
            {
                imgBuffer = null;
                return false;
            }

		}

		/// <summary>
		/// Same contract as the byte-buffer overload, but it delivers a WPF BitmapImage, which is
		/// also set to null when the lookup fails.
		/// </summary>
		public bool GetArtwork(string path, out BitmapImage image, ID3_PictureType pictureType)
		{
			IArtworkManager manager = MetadataManager.Factory.GetManager(path, MetadataManager.Factory.AudioManagerMap) as IArtworkManager;
            if (manager != null)
            {
                return manager.GetArtwork(path, out image, pictureType);
            }
            else
            {
                image = null;
                return false;
            }
		}
	}
}
