/*
 * A student's gender, with Unknown as the zero default value.
 */
namespace AeriesExtract.Data
{
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
