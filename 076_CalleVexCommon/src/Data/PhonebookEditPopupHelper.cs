/*
 * Builds a display name from a phonebook entry's name parts. With neither a first nor a last name,
 * it falls back to DisplayName or an empty string; with only one, it returns that one; with both,
 * it joins them in an order set by PhonebookItem.CurrentLanguage.
 */
namespace CalleVex.Common.Data
{
    public class PhonebookEditPopupHelper
    {
        public static string ComposeDisplayNameFromName(PhonebookItem item)
        {
            if (string.IsNullOrEmpty(item.LastName))
            {
                if (string.IsNullOrEmpty(item.FirstName))
                {
                    if (!string.IsNullOrEmpty(item.DisplayName))
                    {
                        return item.DisplayName;
                    }

                    return string.Empty;
                }

                return item.FirstName;
            }
            else if (string.IsNullOrEmpty(item.FirstName))
            {
                return item.LastName;
            }

            // 한국은 lastName + firstName을 한다.
            switch (PhonebookItem.CurrentLanguage)
            {
                case ProgramLanguage.Korea:
                case ProgramLanguage.China:
                    return string.Format("{0}{1}", item.LastName, item.FirstName);
                default:
                    return string.Format("{0} {1}", item.FirstName, item.LastName);
            }
        }
    }
}
