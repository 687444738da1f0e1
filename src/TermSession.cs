namespace AeriesExtract.Data
{
    /// <summary>
    /// Term session written to terms.txt as its integer value.
    /// </summary>
    public enum TermSession
    {
        Normal,
        Summer
    }
}
