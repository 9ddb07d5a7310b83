using System.Xml.Serialization;

namespace WebAlvetor.ABCpdf9
{using System.ComponentModel;

	/// <summary>
	/// The LangugeType enumeration describes the different language resource types
	/// available in ABCpdf
	/// </summary>
	[Category("Settings"), 
	Description("LanguageType Enumeration.")]
	public enum LanguageType
	{
		/// <summary>
		/// The Latin character set is the default and most efficient encoding for Western languages.
		/// </summary>
		[Category("Settings"), 
		Description("Latin - the default and most efficient encoding for Western languages.")]
		Latin = 0,
			/// <summary>
		/// The Unicode character set is safe to use for all languages, 
		/// but may be less efficient for Western languages.
		/// </summary>
		[Category("Settings"), 
		Description("Unicode - the setting you will most often want to use when embedding foreign character sets.")]
		Unicode = 1,
			/// <summary>
		/// Korean
		/// </summary>
		[Category("Settings"), 
		Description("Korean.")]
		Korean = 2,
			/// <summary>
		/// Japanese
		/// </summary>
		[Category("Settings"), 
		Description("Japanese.")]
		Japanese = 3,
			/// <summary>
		/// Simplified Chinese
		/// </summary>
		[Category("Settings"), 
		Description("Simplified Chinese.")]
		ChineseS = 4,
			/// <summary>
		/// Traditional Chinese
		/// </summary>
		[Category("Settings"), 
		Description("Traditional Chinese.")]
		ChineseT = 5
	}
}
