/*
 * outcomes of verifying one test case, ordered from passing to failed
 */
namespace LibTestSuite
{
	public enum ResultType
	{
		Success,
		Warning,
		Error
	}
}
