namespace AeriesExtract.Data
{
    /// <summary>
    /// Which database the extracts read: Aeries is one Access file per school, AeriesCS the
    /// central SQL Server database. Anything but Aeries takes the SQL Server path.
    /// </summary>
    public enum AeriesType
    {
        Aeries,
        AeriesCS
    }
}
