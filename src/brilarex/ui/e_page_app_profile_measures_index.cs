/*
 * Gives names to the index values 2, 3 and 4; 0 and 1 have none.
 */
namespace brilarex.ui
{
	// Строки c_measure.result
	public enum e_page_app_profile_measures_index
	{
		another = 2,
		range = 3,
		norm = 4
	}
}
