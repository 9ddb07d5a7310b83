/*
 * Pairs a PDF version with an optional PDF/A part by packing the part into the Adobe extension
 * level slot of PdfVer with bit 30 set. InPdfA reads that marker and treats the a, u and b
 * conformance of one part as the same b level. PlainVer strips the marker before any version
 * comparison. Above, AboveAny and AboveOrdering combine the two to decide whether a spec is newer
 * than a target PDF or PDF/A level allows.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal.PdfA;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation;

[StructLayout(LayoutKind.Auto)]
internal struct PdfSpec
{
	private const int PdfAFlag = 0x40000000;

	/// <summary>
	/// Covers the top two bits, so a value counts as marked only when bit 30 is set and bit 31 is
	/// clear; negative extension levels such as -1 are therefore never read as PDF/A.
	/// </summary>
	private const int PdfAMask = -0x40000000;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PdfVer pdfVer;

	public PdfSpec(int majorVer, int minorVer, int adbeExtLevel = -1)
	{
		pdfVer = new PdfVer(majorVer, minorVer, adbeExtLevel);
	}

	public PdfSpec(PdfVer ver)
	{
		pdfVer = ver;
	}

	private PdfSpec(int majorVer, int minorVer, PdfALevel pdfALevel)
	{
		pdfVer = new PdfVer(majorVer, minorVer, (int)pdfALevel | PdfAFlag);
	}

	/// <summary>
	/// Keeps the major and minor version but drops any Adobe extension level in favour of the
	/// marker.
	/// </summary>
	public PdfSpec MakeInPdfA(PdfALevel level)
	{
		return new PdfSpec(pdfVer.MajorVersion, pdfVer.MinorVersion, level);
	}

	/// <summary>
	/// Example: a spec made with MakeInPdfA(Part2u) returns Part2b when asked about Part2a, but Pdf
	/// when asked about Part1b.
	/// </summary>
	public PdfALevel InPdfA(PdfALevel level)
	{
		if (level == PdfALevel.Pdf || (pdfVer.AdbeExtLevel & PdfAMask) != PdfAFlag)
		{
			return PdfALevel.Pdf;
		}
		switch ((PdfALevel)(pdfVer.AdbeExtLevel & ~PdfAFlag))
		{
		case PdfALevel.Part1b:
		case PdfALevel.Part1a:
			if (level == PdfALevel.Part1b || level == PdfALevel.Part1a)
			{
				return PdfALevel.Part1b;
			}
			break;
		case PdfALevel.Part2b:
		case PdfALevel.Part2u:
		case PdfALevel.Part2a:
			if (level == PdfALevel.Part2b || level == PdfALevel.Part2u || level == PdfALevel.Part2a)
			{
				return PdfALevel.Part2b;
			}
			break;
		case PdfALevel.Part3b:
		case PdfALevel.Part3u:
		case PdfALevel.Part3a:
			if (level == PdfALevel.Part3b || level == PdfALevel.Part3u || level == PdfALevel.Part3a)
			{
				return PdfALevel.Part3b;
			}
			break;
		}
		return PdfALevel.Pdf;
	}

	public bool Above(PdfALevel level, PdfVer pdfVer)
	{
		if (InPdfA(level) == PdfALevel.Pdf)
		{
			// A spec marked for the queried part is never above; otherwise only the plain versions
			// are compared.
			return PlainVer() > pdfVer;
		}
		return false;
	}

	public bool AboveAny(PdfALevel level, PdfVer pdfVer)
	{
		// MinVer first caps the target at the part's base version: for Part1b and 1.7, the spec is
		// compared with 1.4.
		return Above(level, MinVer(level, pdfVer));
	}

	public bool Above(PdfALevel level, PdfSpec pdfSpec)
	{
		if (level == PdfALevel.Pdf)
		{
			return PlainVer() > pdfSpec.PlainVer();
		}
		// An unmarked spec is above a marked one whatever the versions, and above an unmarked one
		// only when its plain version is higher.
		if (InPdfA(level) == PdfALevel.Pdf && (pdfSpec.InPdfA(level) != PdfALevel.Pdf || PlainVer() > pdfSpec.PlainVer()))
		{
			return true;
		}
		return false;
	}

	public bool AboveOrdering(PdfALevel level, PdfSpec pdfSpec)
	{
		if (level == PdfALevel.Pdf)
		{
			return PlainVer() > pdfSpec.PlainVer();
		}
		// Unlike Above, a marked spec compared with an unmarked one returns false here, and two
		// specs in the same class compare by plain version.
		PdfALevel i = InPdfA(level);
		PdfALevel i2 = pdfSpec.InPdfA(level);
		if (i == i2)
		{
			return PlainVer() > pdfSpec.PlainVer();
		}
		if (i == PdfALevel.Pdf)
		{
			return true;
		}
		return false;
	}

	public bool PdfVerEquals(PdfSpec pdfSpec)
	{
		if (pdfVer.MajorVersion == pdfSpec.pdfVer.MajorVersion && pdfVer.MinorVersion == pdfSpec.pdfVer.MinorVersion)
		{
			if (pdfVer.AdbeExtLevel != pdfSpec.pdfVer.AdbeExtLevel)
			{
				// Any PDF/A marker is treated as -1, so a marked 1.4 spec equals PdfSpecDef, while
				// two different real extension levels do not match.
				return (((pdfVer.AdbeExtLevel & PdfAMask) == PdfAFlag) ? (-1) : pdfVer.AdbeExtLevel) == (((pdfSpec.pdfVer.AdbeExtLevel & PdfAMask) == PdfAFlag) ? (-1) : pdfSpec.pdfVer.AdbeExtLevel);
			}
			return true;
		}
		return false;
	}

	private PdfVer PlainVer()
	{
		if ((pdfVer.AdbeExtLevel & PdfAMask) != PdfAFlag)
		{
			return pdfVer;
		}
		return new PdfVer(pdfVer.MajorVersion, pdfVer.MinorVersion, -1);
	}

	public string ToString(PdfALevel level, bool name)
	{
		return InPdfA(level) switch
		{
			PdfALevel.Part1b => "PDF/A-1b", 
			PdfALevel.Part2b => "PDF/A-2b", 
			PdfALevel.Part3b => "PDF/A-3b", 
			_ => PlainVer().ToString(name), 
		};
	}

	public static PdfVer MinVer(PdfALevel level, PdfVer pdfVer)
	{
		PdfVer pdfVer2;
		switch (level)
		{
		case PdfALevel.Pdf:
			return pdfVer;
		case PdfALevel.Part1a:
		case PdfALevel.Part1b:
			pdfVer2 = new PdfVer(1, 4, -1);
			break;
		case PdfALevel.Part2a:
		case PdfALevel.Part2u:
		case PdfALevel.Part2b:
			pdfVer2 = new PdfVer(1, 7, 5);
			break;
		case PdfALevel.Part3a:
		case PdfALevel.Part3u:
		case PdfALevel.Part3b:
			pdfVer2 = new PdfVer(1, 7, 5);
			break;
		default:
			return pdfVer;
		}
		// Returns the lower of the two versions, so a target already below the part's base version
		// is kept as it is.
		if (!(pdfVer2 >= pdfVer))
		{
			return pdfVer2;
		}
		return pdfVer;
	}
}
