/*
 * Declares option flags for natural text comparison that can be combined bitwise.
 */
using System;

namespace CommonHelpers
{
	/// <summary>
	/// НатуральныйКомпаратор
	/// </summary>
	[Flags]
	public enum NaturalComparerOptions
	{
		None = 0,
		RomanNumbers = 1,
		/// <summary>
		/// An alias of None, so no flags are set.
		/// </summary>
		Default = None
	};
}
