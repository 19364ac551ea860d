namespace DBService
{
    /// <summary>
    /// The rights the server ships with; a right's Name in table dbr is the member's name, so the
    /// checks in DbUser compare right.Name with ToString().
    /// </summary>
    public enum DefaultRight
    {
        ADMINISTRATOR,
        FAILYMANAGER,
        PROJECTMANAGER,
        ADDFAMILY,
        CHECKFAMILY,
        ADDTYPE,
        ADDCATEGORY,
        DELFAMILY,
        DELTYPE,
        DELCATEGORY,
        EDITFAMILY,
        EDITTYPE,
        EDITCATEGORY,
        IMPORT,
        EXPORT,
    }

    /// <summary>
    /// The groups rights are filed under (dbr.`Group`): BIMREVIE for the review server, BIMLIB for
    /// the family library.
    /// </summary>
    public enum DefaultRightGroup
    {
        BIMREVIE,
        BIMLIB,
    }
}
