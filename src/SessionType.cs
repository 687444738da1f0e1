namespace AeriesExtract.Data
{
    /// <summary>
    /// A school's session as LOC.U holds it: 0 regular, 1 summer.
    /// </summary>
    public enum SessionType
    {
        Regular = 0,
        Summer = 1,
        Intersession
    }
}
