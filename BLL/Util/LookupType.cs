namespace BLL.Util
{
    /// <summary>Lookup types (Lookup.LookupTypeID) that the screens list.</summary>
    public enum LookupType
    {
        /// <summary>
        /// These values must equal LookupTypeID in the lookup data; renumbering one loads the wrong
        /// list.
        /// </summary>
        FirmPanelZone = 5,
        Floodway = 6,
        SelectField = 18,
        AdminDataElement = 19,
        Suffix = 20
    }

    /// <summary>The data type of a search and replace field: the OldID of its AdminDataElement lookup.</summary>
    public enum DataType
    {
        Text = 1,
        NumberInt = 2,
        NumberDecimal = 3,
        Date = 4
    }
}
