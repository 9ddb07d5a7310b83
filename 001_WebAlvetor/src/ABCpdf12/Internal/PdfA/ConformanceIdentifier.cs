/*
 * Reads the identification string that GetXMPIdentification returns for the document's metadata
 * stream, and parses it into Standard, Prefix, Part, Amd, Corr and Conformance. FromDoc returns
 * failures as exception objects rather than throwing them. It returns null both on success and
 * when the root has no metadata. Standard is cached: FromDoc sets it while parsing, and otherwise
 * the getter derives it from Prefix.
 */
using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal.Render;
using WebAlvetor.ABCpdf12.Internal.PdfValidation;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal.PdfA;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
	internal struct ConformanceIdentifier
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		char mStandard;
		public char Standard
		{
			get
			{
				// Zero means the standard is not yet known. Prefix is then matched against two
				// fixed strings, and anything else, null included, gives 'p'.
				if (mStandard == 0)
				{
					string prefix = mPrefix;
					if (prefix == ae.amy(-1438764668))
						mStandard = 'a';
					else if (prefix == ae.amy(-1438764663))
						mStandard = 'u';
					else
						mStandard = 'p';
				}
				return mStandard;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string mPrefix;
		public string Prefix
		{
			get { return mPrefix; }
			set
			{
				// Assigning the same string instance changes nothing; any other value clears the
				// cached Standard so the next read derives it again.
				if (ReferenceEquals(mPrefix, value)) return;
				mStandard = (char)0;
				mPrefix = value;
			}
		}
		public string Part;
		public string Amd;
		public string Corr;
		public string Conformance;
		public Exception FromDoc(NDoc doc, char standard)
		{
			int s, i;
			string xmpi;
			switch (standard)
			{
				case 'a':			s = 0;	break;
				case 'u':			s = 1;	break;
				default:			return new ArgumentException();
			}
			int metadata = doc.GetInfoInt(doc.Root, ae.amy(-1438764613));
			if (metadata == 0)
				return null;
			var soup = doc.Soup;
			xmpi = null;
			NIndirectObject valObj = default(NIndirectObject);
			try
			{
				valObj = XUtils.GetObject(soup, metadata, true);
				if (valObj.IsNull || valObj.Atom.Type != AtomType.Stream)
					return null;
				xmpi = valObj.InvokeMethod(ObjectMethod.GetXMPIdentification, s);
			}
			finally
			{
				if (!valObj.IsNull)
					valObj.Delete();
			}
			if (xmpi == null)
				return PDFException.Create(ae.amy(-1438764585));
			if (xmpi == ae.amy(-1438745885))
				return null;
			if (!xmpi.StartsWith(ae.amy(-1438756342), StringComparison.Ordinal))
				return PDFException.Create(xmpi);
			// From index 3 up to the first space, each character is a flag. The first sets the
			// standard, and each later one belongs to Prefix, Part, Amd, Corr and Conformance in
			// turn. If the flags run out, parsing ends with success and the later fields are left
			// unchanged.
			i = 3;
			int end = xmpi.IndexOf(' ', i);
			if (end < 0)
				return PDFException.Create(ae.amy(-1438764574));
			if (i >= end)
				return null;
			mStandard = xmpi[i];
			if (++i >= end)
				return null;
			int valueStart = end + 1;
			// Writes mPrefix directly, bypassing the setter, so the standard just parsed stays
			// cached.
			if (!GetValue(xmpi, i, ref valueStart, ref mPrefix))
				return PDFException.Create(ae.amy(-1438764574));
			if (++i >= end)
				return null;
			if (!GetValue(xmpi, i, ref valueStart, ref Part))
				return PDFException.Create(ae.amy(-1438764574));
			if (++i >= end)
				return null;
			if (!GetValue(xmpi, i, ref valueStart, ref Amd))
				return PDFException.Create(ae.amy(-1438764574));
			if (++i >= end)
				return null;
			if (!GetValue(xmpi, i, ref valueStart, ref Corr))
				return PDFException.Create(ae.amy(-1438764574));
			if (++i >= end)
				return null;
			if (!GetValue(xmpi, i, ref valueStart, ref Conformance))
				return PDFException.Create(ae.amy(-1438764574));
			return null;
		}
		/// <summary>
		/// Flag '1' takes the text from valueStart up to the next 0x1E and moves valueStart past
		/// it; '0' consumes nothing and keeps value. For example, text "A", 0x1E, "B", 0x1E after
		/// the space with flags 1, 0, 1 gives Prefix "A", leaves Part unchanged and gives Amd "B".
		/// Any other flag, or no separator left, returns false.
		/// </summary>
		static bool GetValue(string xmp, int i, ref int valueStart, ref string value)
		{
			switch (xmp[i]) 
			{
				case '1':
					{
						int next = valueStart >= xmp.Length ? -1 : xmp.IndexOf((char)0x1E/*#30*/, valueStart);
						if (next < 0)
							return false;
						value = xmp.Substring(valueStart, next - valueStart);
						valueStart = next + 1;
					}
					return true;
				case '0':
					return true;
			}
			return false;
		}
	}
}
