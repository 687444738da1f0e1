namespace AeriesExtract.Data
{
    /// <summary>
    /// Term length written to terms.txt as its integer value.
    /// </summary>
    public enum TermType
    {
        Year,
        Semester,
        Quarter
    }
}
