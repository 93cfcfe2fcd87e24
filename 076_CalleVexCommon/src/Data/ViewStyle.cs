/*
 * List view styles, table, thumbnail and card flow, each tied by EnumDescriptionAttribute to a
 * text key for its label.
 */
using CalleVex.Common;

namespace CalleVex.Common.Data
{
    public enum ViewStyle
    {
        [EnumDescriptionAttribute("#MM1_0004_001")]
        TABLEVIEW,  // Default

        [EnumDescriptionAttribute("#MM1_0003_004")]
        THUMBNAILVIEW,

        [EnumDescriptionAttribute("#MM1_0003_005")]
        CARDFLOWVIEW
    }
}
