using System.Collections.Generic;

namespace CalleVex.UI.Common
{
    /// <summary>
    /// Flag describes the moving object status.
    /// </summary>
    public enum DragDropStausType
    { 
        /// <summary>
        /// No object moving.
        /// </summary>
        NoDragging,

        /// <summary>
        /// Moving object is wrappedCoverview item
        /// </summary>
        WrappedCoverViewIsDragging,

        /// <summary>
        /// Moving object is horizontal coverview item.
        /// </summary>
        HorizontalCoverViewIsDragging,

        /// <summary>
        /// Moving object is in Music List ( Video list either )
        /// </summary>
        MusicListIsDragging,
    }
}
