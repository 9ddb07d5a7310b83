/*
 * Turns a requested PDF/A level into a conformer for that level. The constructor maps the level to
 * a part number and a block offset. It asks NValidation.GetConformityFlags to fill a 12-word flag
 * table for that part, copies the four words at the offset into the base class's unmanaged flag
 * fields, and then calls FinishCreate. The identification overrides answer from the stored level
 * alone and set every alias output to null.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Internal.PdfA;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
	internal sealed class PdfAConformer : PdfAssociationConformer
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		PdfALevel _pdfALevel;

		public PdfAConformer(Doc theDoc, PdfALevel theConformance)
			: base(theDoc)
		{
			// The level is stored before the switch because the identification overrides read it
			// for the life of the object.
			_pdfALevel = theConformance;
			int part;
			int flagsStart;
			unchecked
			{
				switch (_pdfALevel)
				{
					case PdfALevel.Pdf:
						{
							part = 0;
							flagsStart = 0;
							break;
						}
					case PdfALevel.Part1b:
						{
							part = 1;
							flagsStart = 0;
							break;
						}
					case PdfALevel.Part1a:
						{
							part = 1;
							flagsStart = 4;
							break;
						}
					case PdfALevel.Part2b:
						{
							part = 3;
							flagsStart = 0;
							break;
						}
					case PdfALevel.Part2u:
						{
							part = 3;
							flagsStart = 4;
							break;
						}
					case PdfALevel.Part2a:
						{
							part = 3;
							flagsStart = 8;
							break;
						}
					// Only Pdf, Part1b, Part1a, Part2b, Part2u and Part2a are handled here. Any
					// other value throws before any flags are read, including the Part3 levels
					// that the identification methods recognise.
					default:
						{
							throw new System.ArgumentException(ae.amy(-1438762092), ae.amy(-1438762099));
						}
				}
				const int requiredFlagCount = 4;
				// Twelve words hold three blocks of four, which matches the possible offsets 0, 4
				// and 8.
				long[] flags = new long[12];
				// The chosen block needs four words from flagsStart, so the call must report at
				// least flagsStart + 4. For example, Part2a (offset 8) needs at least 12; a report
				// of 8 raises a PDFException.
				if (flagsStart + requiredFlagCount > NValidation.GetConformityFlags(4, part, flags, flags.Length))
				{
					throw PDFException.Create(ae.amy(-1438762064));
				}
				_unmanagedFlags0 = flags[flagsStart + 0];
				_unmanagedFlags1 = flags[flagsStart + 1];
				_unmanagedFlags2 = flags[flagsStart + 2];
				_unmanagedFlags3 = flags[flagsStart + 3];
			}
			// This is reached only after all four flag fields are assigned.
			FinishCreate();
		}

		public override string GetIdentificationType() { return (ae.amy(-1438928500)); }
		public override string GetIdentificationPart(out string partAlias)
		{
			// Pdf and any unlisted level fall to the default case and yield null.
			switch (_pdfALevel)
			{
				case PdfALevel.Part1b:
				case PdfALevel.Part1a:
					{
						partAlias = null;
						return (ae.amy(-1438952737));
					}
				case PdfALevel.Part2b:
				case PdfALevel.Part2u:
				case PdfALevel.Part2a:
					{
						partAlias = null;
						return (ae.amy(-1438929455));
					}
				case PdfALevel.Part3b:
				case PdfALevel.Part3u:
				case PdfALevel.Part3a:
					{
						partAlias = null;
						return (ae.amy(-1438762044));
					}
				default:
					{
						partAlias = null;
						return null;
					}
			}
		}
		public override string GetIdentificationAmd(out string amdAlias) { amdAlias = null; return null; }
		public override string GetIdentificationCorr(out string corAlias) { corAlias = null; return null; }
		/// <summary>
		/// Levels are grouped by their suffix rather than their part, so Part1b, Part2b and Part3b
		/// return the same string.
		/// </summary>
		public override string GetIdentificationConformance(out string conformanceAlias)
		{
			switch (_pdfALevel)
			{
				case PdfALevel.Part1b:
				case PdfALevel.Part2b:
				case PdfALevel.Part3b:
					{
						conformanceAlias = null;
						return (ae.amy(-1438947553));
					}
				case PdfALevel.Part2u:
				case PdfALevel.Part3u:
					{
						conformanceAlias = null;
						return (ae.amy(-1438972536));
					}
				case PdfALevel.Part1a:
				case PdfALevel.Part2a:
				case PdfALevel.Part3a:
					{
						conformanceAlias = null;
						return (ae.amy(-1438959682));
					}
				default:
					{
						conformanceAlias = null;
						return null;
					}
			}
		}
	}
}
