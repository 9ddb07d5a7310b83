/*
 * Represent PDF versions and the PDF/A parts a definition belongs to, and compare them. PdfSpec
 * packs a PDF/A level into PdfVer.AdbeExtLevel by setting bit 30 (0x40000000) over a level held in
 * the low 30 bits; GetPureVer strips that marker before version comparisons, since the marked
 * value would otherwise outrank every real extension level. InPdfA decodes the marker, and the
 * Above methods and MinVer build on it to decide whether a spec is newer than a PDF/A level or a
 * version allows.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Internal.PdfA;

namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    readonly struct PdfSpec
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly PdfVer Ver;

        public PdfSpec(int MajorVersion, int MinorVersion, int AdbeExtLevel = -1)
        {
            Ver = new PdfVer(MajorVersion, MinorVersion, AdbeExtLevel);
        }

        public PdfSpec(PdfVer Ver)
        {
            this.Ver = Ver;
        }

        PdfSpec(int MajorVersion, int MinorVersion, PdfALevel InPdfA)
        {
            // Marks PDF/A by setting bit 30 over the level.
            Ver = new PdfVer(MajorVersion, MinorVersion, (int)InPdfA | 0x40000000);
        }

        public PdfSpec MakeInPdfA(PdfALevel InPdfA)
        {
            return new PdfSpec(Ver.MajorVersion, Ver.MinorVersion, InPdfA);
        }

        /// <summary>
        /// Pdf when PdfALevel is zero or this spec is not PDF/A-marked. Otherwise the stored part
        /// and the requested level must be of the same part, and the result is that part's b level:
        /// a spec made with Part2u asked about Part2a gives Part2b, asked about Part1b gives Pdf.
        /// </summary>
        public PdfALevel InPdfA(PdfALevel PdfALevel)
        {
            if (PdfALevel == 0 || (Ver.AdbeExtLevel & ~0x3FFFFFFF) != 0x40000000)
            {
                return PdfALevel.Pdf;
            }

            switch ((PdfALevel)(Ver.AdbeExtLevel & 0x3FFFFFFF))
            {
                case PdfALevel.Part1a:
                case PdfALevel.Part1b:
                    if (PdfALevel == PdfALevel.Part1b || PdfALevel == PdfALevel.Part1a)
                    {
                        return PdfALevel.Part1b;
                    }
                    break;
                case PdfALevel.Part2a:
                case PdfALevel.Part2b:
                case PdfALevel.Part2u:
                    if (PdfALevel == PdfALevel.Part2b || PdfALevel == PdfALevel.Part2u || PdfALevel == PdfALevel.Part2a)
                    {
                        return PdfALevel.Part2b;
                    }
                    break;
                case PdfALevel.Part3a:
                case PdfALevel.Part3b:
                case PdfALevel.Part3u:
                    if (PdfALevel == PdfALevel.Part3b || PdfALevel == PdfALevel.Part3u || PdfALevel == PdfALevel.Part3a)
                    {
                        return PdfALevel.Part3b;
                    }
                    break;
            }

            return PdfALevel.Pdf;
        }

        /// <summary>
        /// True when this spec is not PDF/A for that level and its pure version is above Ver.
        /// </summary>
        public bool Above(PdfALevel PdfALevel, PdfVer Ver)
        {
            return InPdfA(PdfALevel) == 0 && GetPureVer() > Ver;
        }

        /// <summary>
        /// Compares against MinVer, the lower of Ver and the version the PDF/A part is based on.
        /// </summary>
        public bool AboveAny(PdfALevel PdfALevel, PdfVer Ver)
        {
            return Above(PdfALevel, MinVer(PdfALevel, Ver));
        }

        /// <summary>
        /// Without a level only versions count. With one, this spec must not be PDF/A for it, and
        /// is above when the other is PDF/A or its version is higher.
        /// </summary>
        public bool Above(PdfALevel PdfALevel, PdfSpec PdfSpec)
        {
            return PdfALevel == 0 ? GetPureVer() > PdfSpec.GetPureVer() :
                    (InPdfA(PdfALevel) == 0 && (PdfSpec.InPdfA(PdfALevel) != 0 || GetPureVer() > PdfSpec.GetPureVer()));
        }

        /// <summary>
        /// With the same PDF/A status versions decide; otherwise true only when this spec is plain
        /// Pdf.
        /// </summary>
        public bool AboveOrdering(PdfALevel PdfALevel, PdfSpec PdfSpec)
        {
            if (PdfALevel == 0)
            {
                return GetPureVer() > PdfSpec.GetPureVer();
            }

            PdfALevel InPdfA = this.InPdfA(PdfALevel);
            PdfALevel TargetInPdfA = PdfSpec.InPdfA(PdfALevel);
            return InPdfA == TargetInPdfA ? GetPureVer() > PdfSpec.GetPureVer() : InPdfA == PdfALevel.Pdf;
        }

        /// <summary>
        /// Major and minor must match; extension levels match outright or after a PDF/A-marked one
        /// is read as -1, so 1.4 marked for Part1b equals plain 1.4.
        /// </summary>
        public bool PdfVerEquals(PdfSpec PdfSpec)
        {
            return Ver.MajorVersion == PdfSpec.Ver.MajorVersion && Ver.MinorVersion == PdfSpec.Ver.MinorVersion &&
                   (this.Ver.AdbeExtLevel != PdfSpec.Ver.AdbeExtLevel ?
                        ((this.Ver.AdbeExtLevel & ~0x3FFFFFFF) == 0x40000000 ? -1 : this.Ver.AdbeExtLevel) ==
                        ((PdfSpec.Ver.AdbeExtLevel & ~0x3FFFFFFF) == 0x40000000 ? -1 : PdfSpec.Ver.AdbeExtLevel) : true);
        }

        PdfVer GetPureVer()
        {
            return (Ver.AdbeExtLevel & ~0x3FFFFFFF) == 0x40000000 ? new PdfVer(Ver.MajorVersion, Ver.MinorVersion) : Ver;
        }

        public string ToString(PdfALevel InPdfAOverride, bool AttachPdfVersion)
        {
            switch (InPdfA(InPdfAOverride))
            {
                case PdfALevel.Part1b:
                    return ae.amy(-1438726497);
                case PdfALevel.Part2b:
                    return ae.amy(-1438726527);
                case PdfALevel.Part3b:
                    return ae.amy(-1438726477);
                default:
                    return GetPureVer().ToString(AttachPdfVersion);
            }
        }

        /// <summary>
        /// Part 1 is taken as 1.4 and parts 2 and 3 as 1.7 extension level 5; the lower of that and
        /// MinVer is returned. Example: Part1b with MinVer 1.7 gives 1.4, with 1.3 gives 1.3.
        /// </summary>
        public static PdfVer MinVer(PdfALevel MinPdfA, PdfVer MinVer)
        {
            PdfVer SpecVer;
            switch (MinPdfA)
            {
                case PdfALevel.Pdf:
                    return MinVer;
                case PdfALevel.Part1a:
                case PdfALevel.Part1b:
                    SpecVer = new PdfVer(1, 4);
                    break;
                case PdfALevel.Part2a:
                case PdfALevel.Part2b:
                case PdfALevel.Part2u:
                    SpecVer = new PdfVer(1, 7, 5);
                    break;
                case PdfALevel.Part3a:
                case PdfALevel.Part3b:
                case PdfALevel.Part3u:
                    SpecVer = new PdfVer(1, 7, 5);
                    break;
                default:
                    return MinVer;
            }

            return SpecVer >= MinVer ? MinVer : SpecVer;
        }
    }

    /// <summary>
    /// Mutable version triple; AdbeExtLevel -1 means no extension level.
    /// </summary>
    struct PdfVer
    {
        public const int DefExtLevel = -1;

        public int MajorVersion;
        public int MinorVersion;
        public int AdbeExtLevel;

        public PdfVer(int MajorVersion, int MinorVersion, int AdbeExtLevel = DefExtLevel)
        {
            this.MajorVersion = MajorVersion;
            this.MinorVersion = MinorVersion;
            this.AdbeExtLevel = AdbeExtLevel;
        }

        /// <summary>
        /// 1.7 reads as 17; setting 15 gives 1 and 5 and leaves AdbeExtLevel alone. A minor version
        /// above 9 does not round-trip.
        /// </summary>
        public int MergedVersion
        {
            get
            {
                return MajorVersion * 10 + MinorVersion;
            }
            set
            {
                MajorVersion = value / 10;
                MinorVersion = value % 10;
            }
        }

        /// <summary>
        /// Lexicographic on major, minor, then extension level; -1 sorts below any extension level,
        /// so 1.7 is below 1.7 level 5.
        /// </summary>
        public static bool operator <(in PdfVer Version1, in PdfVer Version2)
        {
            return Version1.MajorVersion != Version2.MajorVersion ? Version1.MajorVersion < Version2.MajorVersion :
                   (Version1.MinorVersion != Version2.MinorVersion ? Version1.MinorVersion < Version2.MinorVersion :
                   (Version1.AdbeExtLevel != Version2.AdbeExtLevel && Version1.AdbeExtLevel < Version2.AdbeExtLevel));
        }

        public static bool operator >(in PdfVer Version1, in PdfVer Version2)
        {
            return Version1.MajorVersion != Version2.MajorVersion ? Version1.MajorVersion > Version2.MajorVersion :
                  (Version1.MinorVersion != Version2.MinorVersion ? Version1.MinorVersion > Version2.MinorVersion :
                  (Version1.AdbeExtLevel != Version2.AdbeExtLevel && Version1.AdbeExtLevel > Version2.AdbeExtLevel));
        }

        public static bool operator <=(in PdfVer Version1, in PdfVer Version2)
        {
            return Version1.MajorVersion != Version2.MajorVersion ? Version1.MajorVersion < Version2.MajorVersion :
                   (Version1.MinorVersion != Version2.MinorVersion ? Version1.MinorVersion < Version2.MinorVersion :
                   (Version1.AdbeExtLevel == Version2.AdbeExtLevel || Version1.AdbeExtLevel < Version2.AdbeExtLevel));
        }

        public static bool operator >=(in PdfVer Version1, in PdfVer Version2)
        {
            return Version1.MajorVersion != Version2.MajorVersion ? Version1.MajorVersion > Version2.MajorVersion :
                  (Version1.MinorVersion != Version2.MinorVersion ? Version1.MinorVersion > Version2.MinorVersion :
                  (Version1.AdbeExtLevel == Version2.AdbeExtLevel || Version1.AdbeExtLevel > Version2.AdbeExtLevel));
        }

        /// <summary>
        /// Two formats, with or without the extension level, plus a prefix only when
        /// AttachPdfVersion is true.
        /// </summary>
        public string ToString(bool AttachPdfVersion)
        {
            return AdbeExtLevel == -1 ? string.Format(PdfValidator.NumberFormat, ae.amy(-1438726491),
                        AttachPdfVersion ? ae.amy(-1438726446) : string.Empty, MajorVersion, MinorVersion) :
                        string.Format(PdfValidator.NumberFormat, ae.amy(-1438726439), AttachPdfVersion ? ae.amy(-1438726446) : string.Empty,
                                      MajorVersion, MinorVersion, AdbeExtLevel);
        }
    }
}
