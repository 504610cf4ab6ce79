namespace NasmLib
{
	/// <summary>
	/// nasm's optimisation switches: -O0 (none), -O1 (minimal), -Ox (multipass, nasm's default).
	/// Project files store the value as an int.
	/// </summary>
	public enum NasmOptimizationLevels
	{
		O0,
		O1,
		Ox
	}
}
