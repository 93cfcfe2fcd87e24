/*
 * Carries the request kind, the model and an optional page number for one data request, along with
 * an optional tail model that can serialize itself. CustomListDataRequestParam adds a custom list
 * setting model on top of these.
 */
using System;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.Interfaces;

namespace Kies.Plugin.StoreLib.WebData
{
    public class DataRequestParam : IDataRequestParam, IHavingTailModel
    {
        public DataRequestParam(System.Enum dataRequestType, IContentsStoreModel model)
        {
            this.DataRequestType = dataRequestType;
            this.Model = model;
        }

        /// <summary>
        /// PageNumber is a string, and the two-argument constructor leaves it null.
        /// </summary>
        public DataRequestParam(System.Enum dataRequestType, IContentsStoreModel model, string pageNumber) 
            : this(dataRequestType,model)
        {
            this.PageNumber = pageNumber;
        }

        #region IDataRequestParam 멤버

        public System.Enum DataRequestType
        {
            get;
            set;
        }

        public IContentsStoreModel Model
        {
            get;
            set;
        }

        public string PageNumber
        {
            get;
            set;
        }

        #endregion

        #region IHaving TailModel

        public string SerializeTailModel()
        {
            // Without a tail model this returns null rather than throwing; otherwise it hands the
            // work to the tail model's own SerializeTailModel.
            if (this.TailModel == null)
            {
                return null;
            }

            return this.TailModel.SerializeTailModel();
        }

        public ITailModel TailModel
        {
            get;
            set;
        }

        /// <summary>
        /// This is equivalent to TailModel != null and changes whenever TailModel is set.
        /// </summary>
        public bool HasTailModel
        {
            get
            {
                if (this.TailModel == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        #endregion

    }

    public class CustomListDataRequestParam : DataRequestParam
    {
        public IContentsStoreModel CustomListSetting { get; set; }

        /// <summary>
        /// The page number and model go through the base three-argument constructor before the
        /// setting is stored.
        /// </summary>
        public CustomListDataRequestParam(Enum dataRequestType, IContentsStoreModel model, string pageNumber,
            IContentsStoreModel customListSettingInfo)
            : base(dataRequestType, model,pageNumber)
        {
            this.CustomListSetting = customListSettingInfo;
        }
    }
}
