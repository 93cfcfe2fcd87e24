/*
 * Bundles what a popup needs: the popup kind as any enum value, an optional input model, an
 * optional title or option value, and a ResultModel slot that the popup can fill for the caller to
 * read afterwards. The constructors chain, each adding one value to the one before it, so the
 * title and the option type cannot both be set through a constructor.
 */
using System;
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.StoreLib.Popup
{
    public class PopupParam : IPopupParam
    {
        public PopupParam(System.Enum popupType )
        {
            this.PopupType = popupType;
        }

        public PopupParam(System.Enum popupType, IContentsStoreModel model)
            : this(popupType)
        {
            this.Model = model;
        }

        public PopupParam(System.Enum popupType, IContentsStoreModel model, string popupTitle)
            : this(popupType, model)
        {
            this.PopupTitle = popupTitle;
        }

        public PopupParam(System.Enum popupType, IContentsStoreModel model, System.Enum optionType)
            : this(popupType, model)
        {
            this.OptionType = optionType;
        }

        /// <summary>
        /// Unlike Model and OptionType, ResultModel can be written from outside, so the popup can
        /// hand a result back through it.
        /// </summary>
        private IContentsStoreModel _resultModel;
        public IContentsStoreModel Model { get; private set; }
        public System.Enum OptionType { get; private set; }
        public IContentsStoreModel ResultModel
        {
            get
            {
                return _resultModel;
            }
            set
            {
                _resultModel = value;
            }
        }
        public System.Enum PopupType { get; set; }

        private string _popupTitle;

        public string PopupTitle
        {
            get
            {
                // A null title reads as the empty string, so setting null restores "" and readers
                // never get null.
                if (_popupTitle == null)
                {
                    return string.Empty;
                }
                return _popupTitle;
            }
            set
            {
                _popupTitle = value;
            }
        }
    }

}
