namespace brilarex.ui
{
	// Строки c_measure.result
	public enum e_result
	{
		/// <summary>
		/// Values are row indices of c_measure.result and must keep these numbers.
		/// </summary>
		Extra = 3,
		Percent = 4
	}
}
