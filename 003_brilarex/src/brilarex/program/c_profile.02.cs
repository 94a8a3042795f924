namespace brilarex.program
{

partial class c_profile
{
	#region << Properties >>

	#endregion

	#region << Methods >>

	#endregion
}

}
