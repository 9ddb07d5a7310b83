/*
 * Sets up a conformer for one PdfA level. The constructor turns the level into a part number and
 * an offset, reads a table of conformity flags, and keeps the four words at that offset in the
 * base class before finishing construction. The identification methods map the stored level to
 * part and conformance strings. Each out parameter is set to null; levels outside a method's
 * switch give null, or an exception in the constructor.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
    internal sealed class PdfAConformer : PdfAssociationConformer
    {
        /// <summary>
        /// Set once in the constructor and read again by the identification methods.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private PdfALevel _level;

        public PdfAConformer(Doc doc, PdfALevel pdfALevel) : base(doc)
        {
            this._level = pdfALevel;
            int conformityPart;
            int flagIndex;
            // conformityPart is passed to the flag query (1 for both Part 1 levels, 3 for all
            // three Part 2 levels). flagIndex picks a group of four flag words: 0 for the b levels
            // and Pdf, 4 for Part1a and Part2u, 8 for Part2a.
            switch (_level)
            {
                case PdfALevel.Pdf:
                    conformityPart = 0;
                    flagIndex = 0;
                    break;
                case PdfALevel.Part1b:
                    conformityPart = 1;
                    flagIndex = 0;
                    break;
                case PdfALevel.Part1a:
                    conformityPart = 1;
                    flagIndex = 4;
                    break;
                case PdfALevel.Part2b:
                    conformityPart = 3;
                    flagIndex = 0;
                    break;
                case PdfALevel.Part2u:
                    conformityPart = 3;
                    flagIndex = 4;
                    break;
                case PdfALevel.Part2a:
                    conformityPart = 3;
                    flagIndex = 8;
                    break;
                // Part 3 levels and any other value land here, so this constructor only accepts
                // Pdf and the Part 1 and Part 2 levels.
                default:
                    throw new ArgumentException(am.bkj(1512811406), am.bkj(1512811415));
            }
            // Both Part 1 levels turn off object compression in the document's save options,
            // before the flags are read.
            if (conformityPart == 1)
            {
                doc.SaveOptions.CompressObjects = false;
            }
            // Twelve slots hold up to three groups of four; for example, Part2u reads flags[4]
            // through flags[7].
            long[] flags = new long[12];
            // The result is compared as a count of filled slots: Part2a (flagIndex 8) needs at
            // least 12, and Part1b needs at least 4; a smaller count throws a PDFException.
            if (flagIndex + 4 > NValidation.GetConformityFlags(4, conformityPart, flags, flags.Length))
            {
                throw PDFException.Create(am.bkj(1512811362));
            }
            _unmanagedFlags0 = flags[flagIndex];
            _unmanagedFlags1 = flags[flagIndex + 1];
            _unmanagedFlags2 = flags[flagIndex + 2];
            _unmanagedFlags3 = flags[flagIndex + 3];
            // Runs last, once the level and all four flag words are set.
            FinishCreate();
        }

        public override string GetIdentificationType()
        {
            return am.bkj(1513019912);
        }

        /// <summary>
        /// One part string per part family; any other level, such as Pdf, gives null.
        /// </summary>
        public override string GetIdentificationPart(out string outKeep)
        {
            switch (_level)
            {
                case PdfALevel.Part1b:
                case PdfALevel.Part1a:
                    outKeep = null;
                    return am.bkj(1512979699);
                case PdfALevel.Part2b:
                case PdfALevel.Part2u:
                case PdfALevel.Part2a:
                    outKeep = null;
                    return am.bkj(1513017333);
                case PdfALevel.Part3b:
                case PdfALevel.Part3u:
                case PdfALevel.Part3a:
                    outKeep = null;
                    return am.bkj(1513036484);
                default:
                    outKeep = null;
                    return null;
            }
        }

        /// <summary>
        /// Gives no amendment value for any level.
        /// </summary>
        public override string GetIdentificationAmd(out string outKeep)
        {
            outKeep = null;
            return null;
        }

        public override string GetIdentificationCorr(out string outKeep)
        {
            outKeep = null;
            return null;
        }

        /// <summary>
        /// Groups levels by letter rather than by part: all b levels share one string, the u levels
        /// another and the a levels a third.
        /// </summary>
        public override string GetIdentificationConformance(out string outKeep)
        {
            switch (_level)
            {
                case PdfALevel.Part1b:
                case PdfALevel.Part2b:
                case PdfALevel.Part3b:
                    outKeep = null;
                    return am.bkj(1512982751);
                case PdfALevel.Part2u:
                case PdfALevel.Part3u:
                    outKeep = null;
                    return am.bkj(1512994349);
                case PdfALevel.Part1a:
                case PdfALevel.Part2a:
                case PdfALevel.Part3a:
                    outKeep = null;
                    return am.bkj(1512987307);
                default:
                    outKeep = null;
                    return null;
            }
        }
    }
}
