/*
 * Declares Code, an empty internal class with no members or behavior.
 */
namespace AeriesExtract.Data
{
	using System.Data.OleDb;
	using System.Data.SqlClient;

	class Code
	{
	}
}
