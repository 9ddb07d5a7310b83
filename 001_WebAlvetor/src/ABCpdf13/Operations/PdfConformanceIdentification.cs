/*
 * Wraps a PdfA.ConformanceIdentifier, exposing its prefix, part, amendment, corrigendum and
 * conformance strings, and turns them into a PdfConformance value. FromDoc picks standard 'a' for
 * the PDF/A levels or 'u' for PDF/UA-1, fills a new instance from the document, and throws any
 * exception the identifier hands back. EffectiveConformance maps the standard, part and level back
 * to the matching enum value, or to plain Pdf when nothing matches.
 */
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Operations
{
	/// <summary>
	/// The PDF conformance identification.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The PDF conformance identification.")]
	public sealed class PdfConformanceIdentification
	{
		#region FIELDS
		/// <summary>
		/// Every public property reads and writes through this identifier, so it holds all of the
		/// object's state.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private PdfA.ConformanceIdentifier conformanceIdentifier;

		#endregion

		#region INTERNAL_PROPERTIES
		/// <summary>
		/// Schema namespace prefix.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Schema namespace prefix.")]
		public string Prefix { get { return conformanceIdentifier.Prefix; } set { conformanceIdentifier.Prefix = value; } }

		/// <summary>
		/// Conformance version identifier.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Conformance version identifier.")]
		public string Part { get { return conformanceIdentifier.Part; } set { conformanceIdentifier.Part = value; } }

		/// <summary>
		/// Conformance amendment identifier.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Conformance amendment identifier.")]
		public string Amd { get { return conformanceIdentifier.Amd; } set { conformanceIdentifier.Amd = value; } }

		/// <summary>
		/// Conformance corrigendum identifier.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Conformance corrigendum identifier.")]
		public string Corr { get { return conformanceIdentifier.Corr; } set { conformanceIdentifier.Corr = value; } }

		/// <summary>
		/// Conformance level.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Conformance level.")]
		public string Conformance { get { return conformanceIdentifier.Conformance; } set { conformanceIdentifier.Conformance = value; } }

		/// <summary>
		/// The effective PdfConformance value.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The effective PdfConformance value.")]
		public PdfConformance EffectiveConformance
		{
			get
			{
				// Strings are compared case-sensitively. Standard 'a', part "2" and level "U" give
				// PdfA2u, while "u", "B" or null give PdfA2b. Part "1" has no U level, so "U"
				// there gives PdfA1b. An unknown part, a 'u' standard whose part is not "1", or
				// any other standard gives Pdf.
				switch (this.conformanceIdentifier.Standard)
				{
					case 'a':
						switch (this.conformanceIdentifier.Part)
						{
							case "1":
								switch (this.conformanceIdentifier.Conformance)
								{
									case "A":
										return PdfConformance.PdfA1a;
									default:
										return PdfConformance.PdfA1b;
								}
							case "2":
								switch (this.conformanceIdentifier.Conformance)
								{
									case "A":
										return PdfConformance.PdfA2a;
									case "U":
										return PdfConformance.PdfA2u;
									default:
										return PdfConformance.PdfA2b;
								}
							case "3":
								switch (this.conformanceIdentifier.Conformance)
								{
									case "A":
										return PdfConformance.PdfA3a;
									case "U":
										return PdfConformance.PdfA3u;
									default:
										return PdfConformance.PdfA3b;
								}
						}
						break;
					case 'u':
						switch (this.conformanceIdentifier.Part)
						{
							case "1":
								return PdfConformance.PdfUA1;
						}
						break;
				}
				return PdfConformance.Pdf;
			}
		}
		#endregion

		#region CONSTRUCTORS
		/// <summary>
		/// Leaves the identifier at its default; FromDoc builds on this before reading values from
		/// the document.
		/// </summary>
		public PdfConformanceIdentification() { }

		internal PdfConformanceIdentification(PdfA.ConformanceIdentifier identification)
		{
			this.conformanceIdentifier = identification;
		}
		#endregion

		#region STATIC_METHODS
		/// <summary>
		/// Gets the conformance identification from a document.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets the conformance identification from a document.")]
		public static PdfConformanceIdentification FromDoc(Doc doc, PdfConformance conformance)
		{
			// PDF/A levels map to 'a' and PDF/UA-1 to 'u'; any other conformance, plain Pdf
			// included, throws ArgumentException before the document is read.
			char standard;
			switch (conformance)
			{
				case PdfConformance.PdfA1a:
				case PdfConformance.PdfA1b:
				case PdfConformance.PdfA2a:
				case PdfConformance.PdfA2u:
				case PdfConformance.PdfA2b:
				case PdfConformance.PdfA3a:
				case PdfConformance.PdfA3u:
				case PdfConformance.PdfA3b:
					standard = 'a';
					break;
				case PdfConformance.PdfUA1:
					standard = 'u';
					break;
				default:
					throw new System.ArgumentException(ConstantStrings.onlyApplicableForPdfAConformance, "type");
			}
			PdfConformanceIdentification result = new PdfConformanceIdentification();
			// The identifier reports failure by returning an exception instead of throwing it. The
			// document is kept reachable until the call through doc.mDoc finishes, and only then
			// is the exception thrown.
			System.Exception ex = result.conformanceIdentifier.FromDoc(doc.mDoc, standard);
			System.GC.KeepAlive(doc);
			if (ex != null)
			{
				throw ex;
			}
			return result;
		}

		#endregion
	}
}
