using System.ComponentModel;

namespace WebAlvetor.ABCpdf8
{
	/// <summary>
	/// Supported language environments.
	/// </summary>
	[DescriptionAttribute("LanguageType Enumeration.")]
	[CategoryAttribute("Settings")]
	public enum LanguageType
	{
		/// <summary>
		/// Latin - the default and most efficient encoding for Western languages.
		/// </summary>
		[DescriptionAttribute("Latin - the default and most efficient encoding for Western languages.")]
		[CategoryAttribute("Settings")]
		Latin = 0,
		/// <summary>
		/// Unicode - the setting you will most often want to use when embedding foreign character sets.
		/// </summary>
		[DescriptionAttribute("Unicode - the setting you will most often want to use when embedding foreign character sets.")]
		[CategoryAttribute("Settings")]
		Unicode = 1,
		/// <summary>
		/// Korean.
		/// </summary>
		[DescriptionAttribute("Korean.")]
		[CategoryAttribute("Settings")]
		Korean = 2,
		/// <summary>
		/// Japanese.
		/// </summary>
		[DescriptionAttribute("Japanese.")]
		[CategoryAttribute("Settings")]
		Japanese = 3,
		/// <summary>
		/// Simplified Chinese.
		/// </summary>
		[DescriptionAttribute("Simplified Chinese.")]
		[CategoryAttribute("Settings")]
		ChineseS = 4,
		/// <summary>
		/// Traditional Chinese.
		/// </summary>
		[DescriptionAttribute("Traditional Chinese.")]
		[CategoryAttribute("Settings")]
		ChineseT = 5
	}
}
