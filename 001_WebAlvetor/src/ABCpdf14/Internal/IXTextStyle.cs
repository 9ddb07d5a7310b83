using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf14.Internal {
	/// <summary>
	/// The IXTextStyle interface.
	/// </summary>
	[Guid("EC95D198-2E40-4B3C-9F7E-E0771422D505")]
	[Category("Component")]
	[Description("IXTextStyle interface.")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IXTextStyle
	{
		[Category("Settings")]
		IComFactory ComFactory {
			[Description("The factory for creating objects in the same application domain.")]
			get;
		}
		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <remarks>
		/// The style is expressed as a string to ensure compatibility between unlike languages.
		/// </remarks>
		[DispId(0)]
		[Category("Settings")]
		string String {
			// DispId 0 makes this the default member. The string form carries the whole style
			// across languages.
			[Description("A string representation of the style.")]
			get;
			[Description("A string representation of the style.")]
			set;
		}
		/// <summary>
		/// The text size (points).
		/// </summary>
		[Category("Settings")]
		double Size {
			// This and the spacing properties below are in points, 1/72 inch.
			[Description("The text size (points).")]
			get;
			[Description("The text size (points).")]
			set;
		}
		/// <summary>
		/// The paragraph indent (points).
		/// </summary>
		[Category("Settings")]
		double Indent {
			// Indent applies to the first line of each paragraph only. LeftMargin applies to every
			// line.
			[Description("The first line of paragraph indent (points).")]
			get;
			[Description("The first line of paragraph indent (points).")]
			set;
		}
		/// <summary>
		/// The inter-character spacing (points).
		/// </summary>
		[Category("Settings")]
		double CharSpacing {
			[Description("The inter-character spacing (points).")]
			get;
			[Description("The inter-character spacing (points).")]
			set;
		}
		/// <summary>
		/// The inter-word spacing (points).
		/// </summary>
		[Category("Settings")]
		double WordSpacing {
			[Description("The inter-word spacing (points).")]
			get;
			[Description("The inter-word spacing (points).")]
			set;
		}
		/// <summary>
		/// The inter-line spacing (points).
		/// </summary>
		[Category("Settings")]
		double LineSpacing {
			[Description("The inter-line spacing (points).")]
			get;
			[Description("The inter-line spacing (points).")]
			set;
		}
		/// <summary>
		/// The inter-paragraph spacing (points).
		/// </summary>
		[Category("Settings")]
		double ParaSpacing {
			[Description("The inter-paragraph spacing (points).")]
			get;
			[Description("The inter-paragraph spacing (points).")]
			set;
		}
		/// <summary>
		/// The horizontal justification factor (0 to 1).
		/// </summary>
		[Category("Settings")]
		double Justification {
			// The factor runs from 0 to 1. Intermediate values blend between the two extremes.
			[Description("The horizontal justification factor (0 to 1).")]
			get;
			[Description("The horizontal justification factor (0 to 1).")]
			set;
		}
		/// <summary>
		/// True to apply an underline.
		/// </summary>
		[Category("Settings")]
		bool Underline {
			[Description("Whether to apply an underline.")]
			get;
			[Description("Whether to apply an underline.")]
			set;
		}
		/// <summary>
		/// True to apply a strikethrough.
		/// </summary>
		[Category("Settings")]
		bool Strike {
			[Description("Whether to apply a strikethrough.")]
			get;
			[Description("Whether to apply a strikethrough.")]
			set;
		}
		/// <summary>
		/// True to apply a double strikethrough.
		/// </summary>
		[Category("Settings")]
		bool Strike2 {
			// Strike2 is separate from Strike, so the two flags can be set independently.
			[Description("Whether to apply a double strikethrough.")]
			get;
			[Description("Whether to apply a double strikethrough.")]
			set;
		}
		/// <summary>
		/// The width of outline to use.
		/// </summary>
		[Category("Settings")]
		double Outline {
			// Outline is a width, not a flag, so zero is the value that gives no outline width.
			[Description("The width of outline to use.")]
			get;
			[Description("The width of outline to use.")]
			set;
		}
		/// <summary>
		/// True to synthesize and apply an italic style.
		/// </summary>
		[Category("Settings")]
		bool Italic {
			// Italic and Bold are synthesized from the current font rather than chosen as separate
			// font faces.
			[Description("Whether to synthesize and apply an italic style.")]
			get;
			[Description("Whether to synthesize and apply an italic style.")]
			set;
		}
		/// <summary>
		/// True to synthesize and apply a bold style.
		/// </summary>
		[Category("Settings")]
		bool Bold {
			[Description("Whether to synthesize and apply a bold style.")]
			get;
			[Description("Whether to synthesize and apply a bold style.")]
			set;
		}
		/// <summary>
		/// The paragraph indent (points).
		/// </summary>
		[Category("Settings")]
		double LeftMargin {
			// The description matches Indent's wording, but this value applies to every line of
			// the paragraph.
			[Description("The paragraph indent (points).")]
			get;
			[Description("The paragraph indent (points).")]
			set;
		}
	}
}
