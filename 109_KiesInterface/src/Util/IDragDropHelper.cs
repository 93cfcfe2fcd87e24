using GongSolutions.Wpf.DragDrop;
using Kies.Interface.Device;
using Kies.Interface.Multimedia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace Kies.Interface.Util
{
	/// <summary>
	/// Unknown is first so an unset value reads as unknown.
	/// </summary>
	public enum DragFromType
	{
		Unknown,
		PC,
		Device,
		Shop
	}

	public interface IDragInfoObject
	{
		EContentsType DragContentsType { get; }
		DragFromType DragFrom { get; }
	}

	/// <summary>
	/// A drop object runs its own drop through DoDrop and reports registered files through the
	/// callback.
	/// </summary>
	public interface IDropCallBackObject : IDragInfoObject
	{
		Action<IEnumerable<string>> FileRegisterCallback { get; set; }
		bool DoDrop();

		Object CallbackParam { get; set; }
	}

	public interface IDragDropHelper
	{
		void CheckIsOnDraggableControl(FrameworkElement source);

		void CheckPointIsInSelecteItems(FrameworkElement obj, IList selectedItems);

		/// <summary>
		/// Nullable, so a drop whose source cannot be told returns null rather than Unknown.
		/// </summary>
		DragFromType? GetDropSourceType(DropInfo dropInfo);

		void OnFileDragOver(DropInfo dropInfo, IFileFormatManager formatManager);

		/// <summary>
		/// targetContentsType narrows the accepted files to one content type.
		/// </summary>
		void OnFileDragOver(DropInfo dropInfo, IFileFormatManager formatManager, EContentsType targetContentsType);

		void OnFileDrop(DropInfo dropInfo, Action<IEnumerable<string>> fileDropAction);

		/// <summary>
		/// The converters turn each selected item into a file path and thumbnail bytes;
		/// setDataObject receives the built DataObject.
		/// </summary>
		void OnStarFileDrag<T>(DragInfo dragInfo, IList selectedItems,
							   Converter<T, string> pathConverter,
							   Converter<T, byte[]> thumbConverter,
							   Action<DataObject> setDataObject);

		/// <summary>
		/// Same as file drag, but the playlist is also handed to setDataObject.
		/// </summary>
		void OnStarPlaylistDrag<T>(DragInfo dragInfo, PlaylistProperty playlist, ICollection playlistItems,
								   Converter<T, string> pathConverter,
								   Converter<T, byte[]> thumbConverter,
								   Action<DataObject, PlaylistProperty> setDataObject);

		/// <remarks>
		/// validation of data's type uses surrogate type, not <see cref="System.Type.GetType"/>
		/// <example>
		/// dropInfo.Data = System.Runtime.Remoting.ObjectHandle a surrogate type of MagicMediaView.TTrackInfo
		/// the below check condition is true
		/// typeof(TTrackInfo).IsAssignableFrom(dropInfo.Data.GetType())
		/// </example>
		/// </remarks>
		/// <typeparam name="T">Type of contain files</typeparam>
		void OnDataDragOver<T>(DropInfo dropInfo, Func<T, bool> dataValidationCallback);

		/// <remarks>
		/// validation of data's type uses surrogate type, not <see cref="System.Type.GetType"/>
		/// <example>
		/// dropInfo.Data = System.Runtime.Remoting.ObjectHandle a surrogate type of MagicMediaView.TTrackInfo
		/// the below check condition is true
		/// typeof(TTrackInfo).IsAssignableFrom(dropInfo.Data.GetType())
		/// </example>
		/// </remarks>
		/// <typeparam name="T">Type of contain files</typeparam>
		void OnDataDrop<T>(DropInfo dropInfo, Action<T> dataDropAction);

		/// <summary>
		/// dataValidation sees the whole selection and can refuse the drag.
		/// </summary>
		void OnStartDataDrag<T>(DragInfo dragInfo, IList selectedItems, Func<ICollection, bool> dataValidation, Converter<T, byte[]> thumbConverter, Action<DataObject> setDataObject);
	}

}
