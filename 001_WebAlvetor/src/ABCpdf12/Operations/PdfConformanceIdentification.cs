/*
 * Holds the conformance identification read from a document and exposes its fields as strings.
 * FromDoc maps the requested PdfConformance to a standard letter, 'a' or 'u', fills a new instance
 * from the document, and throws any error the read reports. EffectiveConformance maps the stored
 * fields back to a PdfConformance value.
 */
using System;
using PdfA = WebAlvetor.ABCpdf14.Internal.PdfA;

namespace WebAlvetor.ABCpdf12.Operations
{
	/// <summary>
	/// The PDF conformance identification claimed by a document.
	/// </summary>
	[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The PDF conformance identification.")]
	public sealed class PdfConformanceIdentification
	{
		/// <summary/>
		public PdfConformanceIdentification()
		{
		}

		/// <summary>
		/// Schema namespace prefix
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Schema namespace prefix.")]
		public string Prefix
		{
			get { return mIdentifier.Prefix; }
			set { mIdentifier.Prefix = value; }
		}

		/// <summary>
		/// Conformance version identifier
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Conformance version identifier.")]
		public string Part
		{
			get { return mIdentifier.Part; }
			set { mIdentifier.Part = value; }
		}

		/// <summary>
		/// Conformance amendment identifier
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Conformance amendment identifier.")]
		public string Amd
		{
			get { return mIdentifier.Amd; }
			set { mIdentifier.Amd = value; }
		}

		/// <summary>
		/// Conformance corrigendum identifier
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Conformance corrigendum identifier.")]
		public string Corr
		{
			get { return mIdentifier.Corr; }
			set { mIdentifier.Corr = value; }
		}

		/// <summary>
		/// Conformance level
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Conformance level.")]
		public string Conformance
		{
			get { return mIdentifier.Conformance; }
			set { mIdentifier.Conformance = value; }
		}

		/// <summary>
		/// The effective PdfConformance value
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The effective PdfConformance value.")]
		public PdfConformance EffectiveConformance
		{
			get 
			{
				// Example: standard 'a' with Part "2" and Conformance "U" gives PdfA2u. Part "1"
				// with any Conformance other than "A" gives PdfA1b. An unknown part or standard
				// letter falls through to Pdf.
				char std = mIdentifier.Standard;
				switch (std)
				{
					case 'a':
						switch (mIdentifier.Part)
						{
							// String comparisons are case-sensitive, so a lowercase "a" or "u"
							// falls through to the b level.
							case "1": return mIdentifier.Conformance == "A" ? PdfConformance.PdfA1a : PdfConformance.PdfA1b;
							case "2": 
								switch (mIdentifier.Conformance)
								{
									case "A": return PdfConformance.PdfA2a;
									case "U": return PdfConformance.PdfA2u;
									default: return PdfConformance.PdfA2b;
								}
							case "3": 
								switch (mIdentifier.Conformance)
								{
									case "A": return PdfConformance.PdfA3a;
									case "U": return PdfConformance.PdfA3u;
									default: return PdfConformance.PdfA3b;
								}
						}
						break;
					case 'u':
						// For standard 'u' only Part "1" is recognised; any other part yields Pdf.
						if (mIdentifier.Part == "1") return PdfConformance.PdfUA1;
						break;
				}
				return PdfConformance.Pdf;
			}
		}

		/// <summary>
		/// Gets the conformance identification from a document
		/// </summary>
		/// <param name="doc">The Doc instance.</param>
		/// <param name="conformance">The conformance level to check.</param>
		/// <returns>The identification.</returns>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Gets the conformance identification from a document.")]
		public static PdfConformanceIdentification FromDoc(Doc doc, PdfConformance conformance)
		{
			char std;
			// All eight PDF/A levels map to 'a' and PdfUA1 maps to 'u'. Any other value, including
			// Pdf, throws ArgumentException before the document is read.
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
					std = 'a'; break;
				case PdfConformance.PdfUA1: 
					std = 'u'; break;
				default: throw new ArgumentException(S._("Requested conformance level not supported"), S._("conformance"));
			}

			PdfConformanceIdentification rv = new PdfConformanceIdentification();
			// The identifier's FromDoc returns an exception object instead of throwing. KeepAlive
			// keeps doc reachable until the call on its inner mDoc has finished.
			var msg = rv.mIdentifier.FromDoc(doc.mDoc, std);
			GC.KeepAlive(doc);
			// The error is thrown here, so callers never receive an instance from a failed read.
			if (msg != null) throw msg;
			return rv;
		}
		#region Private data
		/// <summary>
		/// Every public property reads and writes through this one field.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private PdfA.ConformanceIdentifier mIdentifier;
		#endregion
	}
}
