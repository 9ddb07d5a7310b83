using System;
#if WPF
#endif
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.PdfA;
using WebAlvetor.ABCpdf14.Matrices;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Objects.Data;

namespace WebAlvetor.ABCpdf11.Operations
{
	/// <summary>
	/// The PDF conformance identification.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The PDF conformance identification.")]
	public sealed class PdfConformanceIdentification
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ConformanceIdentifier mIdentifier;

		/// <summary>
		/// PdfConformanceIdentification constructor.
		/// </summary>
		public PdfConformanceIdentification()
		{
		}

		/// <summary>
		/// Conformance version identifier.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Conformance version identifier.")]
		public string Part
		{
			get
			{
				return mIdentifier.Part;
			}
			set
			{
				mIdentifier.Part = value;
			}
		}

		/// <summary>
		/// Conformance amendment identifier.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Conformance amendment identifier.")]
		public string Amd
		{
			get
			{
				return mIdentifier.Amd;
			}
			set
			{
				mIdentifier.Amd = value;
			}
		}

		/// <summary>
		/// Conformance corrigendum identifier.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Conformance corrigendum identifier.")]
		public string Corr
		{
			get
			{
				return mIdentifier.Corr;
			}
			set
			{
				mIdentifier.Corr = value;
			}
		}

		/// <summary>
		/// Conformance level.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Conformance level.")]
		public string Conformance
		{
			get
			{
				return mIdentifier.Conformance;
			}
			set
			{
				mIdentifier.Conformance = value;
			}
		}

		/// <summary>
		/// The effective PdfConformance value.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The effective PdfConformance value.")]
		public PdfConformance EffectiveConformance
		{
			get
			{
				string part = mIdentifier.Part;
				if (part == am.bkj(1512979699))
				{
					return (mIdentifier.Conformance == am.bkj(1512987307)) ? PdfConformance.PdfA1a : PdfConformance.PdfA1b;
				}
				if (part == am.bkj(1513017333))
				{
					string level = mIdentifier.Conformance;
					if (level == am.bkj(1512987307)) { return PdfConformance.PdfA2a; }
					if (level == am.bkj(1512994349)) { return PdfConformance.PdfA2u; }
					return PdfConformance.PdfA2b;
				}
				return PdfConformance.Pdf;
			}
		}

		/// <summary>
		/// Gets the conformance identification from a document.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets the conformance identification from a document.")]
		public static PdfConformanceIdentification FromDoc(Doc doc, PdfConformance conformance)
		{
			if (conformance != PdfConformance.PdfA1b && conformance != PdfConformance.PdfA1a
				&& conformance != PdfConformance.PdfA2u && conformance != PdfConformance.PdfA2b && conformance != PdfConformance.PdfA2a)
			{
				throw new ArgumentException(am.bkj(1512987299), am.bkj(1513029323));
			}
			var obj = new PdfConformanceIdentification();
			Exception ex = obj.mIdentifier.FromDoc(doc.mDoc, 'a');
			GC.KeepAlive(doc);
			if (ex != null) { throw ex; }
			return obj;
		}
	}
}
