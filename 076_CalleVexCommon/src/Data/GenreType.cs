namespace CalleVex.Common.Data
{
    /// <summary>
    /// Ordinals depend on alphabetical declaration order, so inserting a genre shifts every later
    /// value.
    /// </summary>
    public enum GenreType
    {
        AVNTG,
        BLUES,
        CAJUN,
        CELT,
        CHILD,
        CLASS,
        COMDY,
        CTRY,
        EASY,
        ELEC,
        ENVIR,
        EXRCS,
        FOLK,
        GAY,
        GSPL,
        HOLID,
        JAZZ,
        LATIN,
        MARCH,
        MISC,
        MST,
        NUAGE,
        RnB,
        RAP,
        REGG,
        ROCK,
        SFX,
        SPOKN,
        VIDEO,
        VOCAL,
        WOMEN,
        WORLD,
        // A genre that no name above matches; last, so the ordinals above stay.
        GENRE_UNKNOWN,
        // Name that the contents manager (091) uses for no genre.
        Blank = GENRE_UNKNOWN
    }
}
