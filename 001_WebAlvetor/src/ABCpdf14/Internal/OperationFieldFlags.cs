using System;

namespace WebAlvetor.ABCpdf14.Internal
{

	#pragma warning disable 1591

	/// <summary>
	/// The graphics option setting flags.
	/// </summary>
	[Flags]
	internal enum OperationFieldFlags
	{
		/// <summary>
		/// Each flag marks a field whose value is supplied, so callers combine bits for every value
		/// they fill in.
		/// </summary>
		None = 0,
		PageNumber = 1,				// if set any page number field tags will be replaced with this value
		PageCount = 2,				// if set any page count field tags will be replaced with this value
		DocNumber = 4,				// if set any doc number field tags will be replaced with this value
		DocCount = 8,				// if set any doc count field tags will be replaced with this value
		Width = 16,					// if set any width field tags will be replaced with this value
		Height = 32,				// if set any height field tags will be replaced with this value
		/// <summary>
		/// Handled is not a field value. It tells the engine the client already wrote its own field
		/// codes.
		/// </summary>
		Handled = 64,				// if set the client app wrote out its own field codes, so PDF shouldn't
		StreamPosition = 128,		// if set any stream position field tags will be replaced with this value
		StreamLength = 256,			// if set any stream length field tags will be replaced with this value
		Text = 512					// if set any text field tags will be replaced with this value
	}
}
