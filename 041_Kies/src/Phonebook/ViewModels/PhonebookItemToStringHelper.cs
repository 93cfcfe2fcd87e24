using Kies.Common.DeviceServiceLib.DeviceDataService.Data;

namespace Phonebook.ViewModels
{
    /// <summary>
    /// The type label shown after a number or an e-mail in the merge list, such as "(Mobile)": the
    /// combo name of the entry's type, or the user's own name for a custom type.
    /// </summary>
    public static class PhonebookItemToStringHelper
    {
        public static string GetTelType(TelNumbers tel, pbComboItems typeList)
        {
            return GetTypeLabel((int)tel.Type, tel.GetTypeString(), typeList);
        }

        public static string GetNormalType(NormalData data, pbComboItems typeList)
        {
            return GetTypeLabel((int)data.Type, data.GetTypeString(), typeList);
        }

        private static string GetTypeLabel(int type, string typeString, pbComboItems typeList)
        {
            // GetTypeString gives the "custom(name)" text only for an entry of the custom type.
            if (!string.IsNullOrEmpty(typeString) && typeString.Contains("("))
            {
                return "(" + PhonebookParseHelper.GetCustomTypeName(typeString) + ")";
            }

            if (typeList != null)
            {
                foreach (pbComboItem item in typeList)
                {
                    if (item.ItemValue == type)
                    {
                        return "(" + item.ItemName + ")";
                    }
                }
            }
            return string.Empty;
        }
    }
}
