namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The numbers give the bidi classes a fixed order, and the trailing comments give each class's
	/// short code. The values must not be renumbered, because they are stored as uint.
	/// </summary>
	internal enum UnicodeBidiClass : uint
	{
		LeftToRight              = 0,      // L
		RightToLeft              = 1,      // R
		ArabicLetter             = 2,      // AL

		EuropeanNumber           = 3,      // EN
		EuropeanSeparator        = 4,      // ES
		EuropeanTerminator       = 5,      // ET

		ArabicNumber             = 6,      // AN
		CommonSeparator          = 7,      // CS

		NonspacingMark           = 8,      // NSM

		BoundaryNeutral          = 9,      // BN

		ParagraphSeparator      = 10,      // B
		SegmentSeparator        = 11,      // S
		WhiteSpace              = 12,      // WS
		OtherNeutral            = 13,      // ON

		/// <summary>
		/// The embedding and override classes, 14 to 18, are grouped so they can be range-checked
		/// together.
		/// </summary>
		LeftToRightEmbedding	= 14,      // LRE
		RightToLeftEmbedding	= 15,      // RLE
		LeftToRightOverride     = 16,      // LRO
		RightToLeftOverride     = 17,      // RLO
		PopDirectionalFormat    = 18,      // PDF

		/// <summary>
		/// The isolate classes are 19 to 22.
		/// </summary>
		LeftToRightIsolate		= 19,      // LRI
		RightToLeftIsolate		= 20,      // RLI
		FirstStrongIsolate		= 21,      // FSI
		PopDirectionalIsolate   = 22,      // PDI
	}
}
