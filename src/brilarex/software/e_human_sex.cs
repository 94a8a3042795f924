/*
 * Enumerates a person's sex, with none as zero and any as three.
 */
namespace brilarex.software
{
	// Пол
	public enum e_human_sex
	{
		none = 0,
		man = 1,
		woman = 2,
		any = 3
	}
}
