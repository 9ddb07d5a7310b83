/*
 * Sets up a PDF/A validator for one document. The constructor maps the requested PdfALevel to a
 * part index and a level code, and asks NValidation for that level's flag sets. It keeps the set
 * at the part index, and fails if that index is out of range or the set lacks the bits in Flags.
 * It then initializes the shared object definitions, builds a cache bound to this instance and
 * creates the collections for objects, pending work, streams and metadata. Two static helpers test
 * whether a string exactly matches one of a fixed set of values or names.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal.PdfValidation;


namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
	internal partial class PdfAValidator : PdfValidator
	{
		/// <summary>
		/// This attribute hides the field from debugger variable windows; it does not change
		/// behaviour at run time.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PdfALevel _pdfALevel;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long _validationFlags;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long _requestedFlags;
		/// <summary>
		/// Unlike the other fields, the cache is protected and visible in the debugger; it is built
		/// with a reference back to this validator.
		/// </summary>
		protected PdfAValidator.Cache _cache;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _stopped;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _currentName;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<PdfAObjectDefinitions.MessageInfo> _errors;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<PdfAObjectDefinitions.MessageInfo> _warnings;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PdfVer _pdfVersion;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _currentIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _currentCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _inPage;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Atom _firstAtom;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _firstAtomSet;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ulong _firstHash;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Atom _secondAtom;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _secondAtomSet;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _secondAtomChecked;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Atom _thirdAtom;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _thirdAtomSet;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ulong _thirdHash;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Atom _fourthAtom;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _fourthAtomSet;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _fourthAtomChecked;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SortedDictionary<int, ValidationObject> _objects;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Queue<ValidationObject> _pending;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int[] _counts;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Signal[] _signals;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<Type3FontInfo> _type3Fonts;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<ContentsData> _contents;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<ContentStreamData> _contentStreams;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<EmbeddedPdfAData> _embeddedFiles;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<StreamData> _streams;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<MetadataData> _metadata;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _objectCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _processedCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PdfAContentStreamValidator _contentStreamValidator;

		/// <summary>
		/// The public constructor always passes false, so the error and warning lists are always
		/// created.
		/// </summary>
		public PdfAValidator(Doc doc, PdfALevel pdfALevel)
			: this(doc, pdfALevel, false)
		{ }

		/// <summary>
		/// When NOSAVE is true, _errors and _warnings stay null; code that adds messages through
		/// this constructor must allow for that.
		/// </summary>
		private PdfAValidator(Doc doc, PdfALevel pdfALevel, bool NOSAVE)
			: base(doc)
		{
			this._pdfALevel = pdfALevel;

			int part, level;
			// The three a, u and b variants of Part 2 and Part 3 map to parts 2, 1 and 0 of one
			// level code per Part. Pdf, Part1b and Part1a share one level code with parts 0, 1 and
			// 2. For example, Part2u gives part 1 with the Part 2 level code.
			switch (this._pdfALevel)
			{
				case PdfALevel.Pdf:
					{
						part = 0;
						level = Utilities.GetCode(ae.amy(-1438713498));
						break;
					}
				case PdfALevel.Part1b:
					{
						part = 1;
						level = Utilities.GetCode(ae.amy(-1438713498));
						break;
					}
				case PdfALevel.Part1a:
					{
						part = 2;
						level = Utilities.GetCode(ae.amy(-1438713498));
						break;
					}
				case PdfALevel.Part2b:
					{
						part = 0;
						level = Utilities.GetCode(ae.amy(-1438713491));
						break;
					}
				case PdfALevel.Part2u:
					{
						part = 1;
						level = Utilities.GetCode(ae.amy(-1438713491));
						break;
					}
				case PdfALevel.Part2a:
					{
						part = 2;
						level = Utilities.GetCode(ae.amy(-1438713491));
						break;
					}
				case PdfALevel.Part3b:
					{
						part = 0;
						level = Utilities.GetCode(ae.amy(-1438713712));
						break;
					}
				case PdfALevel.Part3u:
					{
						part = 1;
						level = Utilities.GetCode(ae.amy(-1438713712));
						break;
					}
				case PdfALevel.Part3a:
					{
						part = 2;
						level = Utilities.GetCode(ae.amy(-1438713712));
						break;
					}
				default:
					// Any enum value not listed above, including an undefined cast integer, ends
					// here with an ArgumentException whose message depends on IsPdfA.
					throw new ArgumentException(IsPdfA ? ae.amy(-1438713721) : ae.amy(-1438762092), ae.amy(-1438713690));
			}

			// The call fills a three-slot array, and its return value bounds the usable slots. For
			// example, Part3a has part 2, so it throws if the call returns 2 or less.
			var dummy = new long[3];
			if (part >= NValidation.GetValidationFlags(level, dummy, dummy.Length))
				throw PDFException.Create(ae.amy(-1438713683));

			this._requestedFlags = dummy[part];
			this._validationFlags = this._requestedFlags;

			// Every bit of Flags, taken as an int and widened back to long, must be set in the
			// selected flags, or construction fails.
			long expected = (int)Flags;
			if ((this._validationFlags & expected) != expected)
				throw PDFException.Create(ae.amy(-1438713615));

			// The shared definitions are initialized before the cache is created, and on every
			// construction.
			PdfAObjectDefinitions.Init();
			this._cache = new Cache(this);
			if (false == NOSAVE)
			{
				this._errors = new List<PdfAObjectDefinitions.MessageInfo>();
				this._warnings = new List<PdfAObjectDefinitions.MessageInfo>();
			}

			// All three version components start at -1.
			this._pdfVersion = new PdfVer(-1, -1, -1);
			this._objects = new SortedDictionary<int, ValidationObject>();
			this._pending = new Queue<ValidationObject>();
			this._streams = new List<StreamData>();
			this._metadata = new List<MetadataData>();
		}

		/// <summary>
		/// The comparison is exact and case-sensitive; a null argument matches none of the listed
		/// strings.
		/// </summary>
		static bool IsListedValue(string str)
		{
			return str == ae.amy(-1438950173) || str == ae.amy(-1438949539) || str == ae.amy(-1438949516);
		}

		/// <summary>
		/// This is a plain chain of exact, case-sensitive equality tests with no lookup table, so
		/// adding a name means adding another clause.
		/// </summary>
		static bool IsListedName(string str)
		{
			return str == ae.amy(-1438961452)
				|| str == ae.amy(-1438961423)
				|| str == ae.amy(-1438961470)
				|| str == ae.amy(-1438961426)
				|| str == ae.amy(-1438961281)
				|| str == ae.amy(-1438961529)
				|| str == ae.amy(-1438961297)
				|| str == ae.amy(-1438961488)
				|| str == ae.amy(-1438961394)
				|| str == ae.amy(-1438961366)
				|| str == ae.amy(-1438961360)
				|| str == ae.amy(-1438961319)
				|| str == ae.amy(-1438966635)
				|| str == ae.amy(-1439094927)
				|| str == ae.amy(-1439094940)
				|| str == ae.amy(-1439094933)
				|| str == ae.amy(-1439095138)
				|| str == ae.amy(-1438933041)
				|| str == ae.amy(-1438933006)
				|| str == ae.amy(-1439095163)
				|| str == ae.amy(-1439095160)
				|| str == ae.amy(-1439095105)
				|| str == ae.amy(-1439095134)
				|| str == ae.amy(-1439095127)
				|| str == ae.amy(-1439095076)
				|| str == ae.amy(-1439095101)
				|| str == ae.amy(-1438960052)
				|| str == ae.amy(-1438961249)
				|| str == ae.amy(-1438960008)
				|| str == ae.amy(-1438961228)
				|| str == ae.amy(-1438960123)
				|| str == ae.amy(-1438960092)
				|| str == ae.amy(-1438960119)
				|| str == ae.amy(-1438960043)
				|| str == ae.amy(-1438959954)
				|| str == ae.amy(-1438959881)
				|| str == ae.amy(-1438959905)
				|| str == ae.amy(-1438959903);
		}
	}
}
