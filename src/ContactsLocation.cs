namespace AeriesExtract.Data
{
    /// <summary>
    /// Where contacts are read from: the CON table, the parent fields on STU, or both.
    /// </summary>
    public enum ContactsLocation
    {
        Both,
        CON,
        STU
    }
}
