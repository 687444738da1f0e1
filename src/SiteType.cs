namespace AeriesExtract.Data
{
    /// <summary>
    /// Site type written to sites.txt as its integer value.
    /// </summary>
    public enum SiteType
    {
        District,
        HighSchool,
        ElementarySchool,
        OtherSchoolsAndFacilities
    }
}
