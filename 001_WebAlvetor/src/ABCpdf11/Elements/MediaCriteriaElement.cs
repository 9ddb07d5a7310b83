/*
 * Wraps a media criteria dictionary made of flags read as nullable booleans, one integer, two
 * untyped sub-dictionaries, an array of SoftwareIdentifierElement and two atomic arrays, one of
 * names and one of strings. Scalar entries go to the dictionary on every access, while the five
 * composite entries are cached in protected fields until ClearCache. Validate visits the entries
 * in a fixed order and checks a value only for the entry EntryType reads. It recurses into the
 * sub-dictionaries and into each software identifier, and reads the rest so that a read failure is
 * reported against the entry just started.
 */
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System;
using System.Diagnostics;
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf11.Elements
{
	public partial class MediaCriteriaElement : Element
	{
		/// <summary>
		/// Caches for the untyped D and Z sub-dictionaries; null makes the getter fetch again.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryD;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryZ;

		/// <summary>
		/// Cache for the software identifier array; Validate also puts the validation context on it
		/// during the item loop.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<SoftwareIdentifierElement>  mEntryV;

        /// <summary>
        /// Cache for P, held as an atomic list of names.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string>  mEntryP;

		/// <summary>
		/// Cache for L, held as an atomic list of strings.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string>  mEntryL;

		public MediaCriteriaElement() : base() { }

		/// <summary>Wraps a media criteria object defined by an atom and indirect object.</summary>
		/// <param name="atom">Dictionary atom to be wrapped</param>
		/// <param name="host">Indirect object to be wrapped</param>
		public MediaCriteriaElement(Atom atom, IndirectObject host) : this()
		{
			// Throws when the base assignment fails or the atom is not a dictionary.
			if (!Assign(atom, host)) throw new ArgumentException(Encoding.Get_stringXYZ(1512992882));
		}

		/// <summary>Wraps a media criteria object defined by an indirect object.</summary>
		/// <param name="obj">Indirect object to be wrapped</param>
		public MediaCriteriaElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(Encoding.Get_stringXYZ(1512992830));
		}

		/// <summary>Creates a media criteria object.</summary>
		/// <param name="relation">Element containing information used for new element</param>
		/// <param name="options">Control how object is created</param>
		public MediaCriteriaElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect as the base constructor set it; relation must not be null.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// No GetRequiredEntries override, so only the base class's required entries apply.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)             { return base.Assign(atom, host) && Atom is DictAtom; }
        public override object Clone()                                          { return Element.Clone<MediaCriteriaElement>(this, Indirect); }

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A version the base already reports wins over anything below.
			if (version != PDFVersion.None) return version;
			// Ten literal single-letter keys each map to PDF10; for example "V", when the base
			// gives None, returns PDF10.
			switch (entry)
			{
				case "A":                                               { version = PDFVersion.PDF10; break; }
				case "C":                                               { version = PDFVersion.PDF10; break; }
				case "O":                                               { version = PDFVersion.PDF10; break; }
				case "S":                                               { version = PDFVersion.PDF10; break; }
				case "R":                                               { version = PDFVersion.PDF10; break; }
				case "D":                                               { version = PDFVersion.PDF10; break; }
				case "Z":                                               { version = PDFVersion.PDF10; break; }
				case "V":                                               { version = PDFVersion.PDF10; break; }
				case "P":                                               { version = PDFVersion.PDF10; break; }
				case "L":                                               { version = PDFVersion.PDF10; break; }
				default:
					// Keys outside the literal cases are compared with the key EntryType reads;
					// any other key, such as "Q", stays None.
					if (entry == Encoding.Get_stringXYZ(1512978064)) { version = PDFVersion.PDF10; }
					break;
			}
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called for every
				// Start.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after the base validation, whose own finally block may clear it.
				ValidationContext = validation;
				validation.Start(Encoding.Get_stringXYZ(1512978064));
				string x_type = EntryType;
				// An absent entry passes; a present value other than the one allowed name is
				// reported.
				if (!(x_type == Encoding.Get_stringXYZ(1513010140)) && x_type != null) { validation.ReportIncorrectEntryValue(x_type); }
				validation.Start(Encoding.Get_stringXYZ(1512987307));
				// The flags and R are only read; no value is checked, but a failing read is caught
				// and reported.
				bool? willUseVariable___x_A = EntryA;
				validation.Start(Encoding.Get_stringXYZ(1512994742));
				bool? willUseVariable___x_C = EntryC;
				validation.Start(Encoding.Get_stringXYZ(1512994265));
				bool? willUseVariable___x_O = EntryO;
				validation.Start(Encoding.Get_stringXYZ(1512988249));
				bool? willUseVariable___x_S = EntryS;
				validation.Start(Encoding.Get_stringXYZ(1512987189));
				int? willUseVariable___x_R = EntryR;
				validation.Start(Encoding.Get_stringXYZ(1512994389));
				Element x_D = EntryD;
				// D and Z are optional and are validated only when present.
				if (x_D != null) x_D.Validate(validation);
				validation.Start(Encoding.Get_stringXYZ(1513005666));
				Element x_Z = EntryZ;
				if (x_Z != null) x_Z.Validate(validation);
				validation.Start(Encoding.Get_stringXYZ(1512991402));
				ArrayElement<SoftwareIdentifierElement> x_V = EntryV;
				if (x_V != null)
				{
					// Count is taken once, before the loop reads the items by index.
					int xCount = x_V.Count;
					try
					{
						// x_V is the instance cached in mEntryV, so the context set here applies
						// to the item reads in the loop.
						mEntryV.ValidationContext = ValidationContext;
						for (int x = 0; x < xCount; x++)
						{
							SoftwareIdentifierElement xValue = x_V[x];
							// Null items are skipped; each present identifier is validated with
							// the same Validation object.
							if (xValue != null) xValue.Validate(validation);
						}
					}
					finally
					{
						// Cleared in finally so the array keeps no context even when reading an
						// item throws; the exception then reaches the outer catch.
						mEntryV.ValidationContext = null;
					}
				}
				validation.Start(Encoding.Get_stringXYZ(1512964928));
				IList<string> x_P = EntryP;
				if (x_P != null)
				{
					int xCount = x_P.Count;
					try
					{
						mEntryP.ValidationContext = ValidationContext;
						for (int x = 0; x < xCount; x++)
						{
							// Items of P and L are only read, with the array's context set, and no
							// value is checked.
							string xValue = x_P[x];
						}
					}
					finally
					{
						mEntryP.ValidationContext = null;
					}
				}
				validation.Start(Encoding.Get_stringXYZ(1512998431));
				IList<string> x_L = EntryL;
				if (x_L != null)
				{
					int xCount = x_L.Count;
					try
					{
						mEntryL.ValidationContext = ValidationContext;
						for (int x = 0; x < xCount; x++)
						{
							string xValue = x_L[x];
						}
					}
					finally
					{
						mEntryL.ValidationContext = null;
					}
				}
			}
			catch (Exception x) { validation.ReportException(this, x); }
			finally
			{
				// Cleared in finally so the element keeps no context after validation ends.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		public string    EntryType { get { return GetName(Encoding.Get_stringXYZ(1512978064)); } set { SetName(Encoding.Get_stringXYZ(1512978064), value); } }
        
		public bool? EntryA { get { return GetBool(Encoding.Get_stringXYZ(1512987307)); } set { SetBool(Encoding.Get_stringXYZ(1512987307), value); } }

		public bool? EntryC { get { return GetBool(Encoding.Get_stringXYZ(1512994742)); } set { SetBool(Encoding.Get_stringXYZ(1512994742), value); } }

		public bool? EntryO { get { return GetBool(Encoding.Get_stringXYZ(1512994265)); } set { SetBool(Encoding.Get_stringXYZ(1512994265), value); } }

		public bool? EntryS { get { return GetBool(Encoding.Get_stringXYZ(1512988249)); } set { SetBool(Encoding.Get_stringXYZ(1512988249), value); } }

		/// <summary>
		/// R goes through GetNum and is exposed as a nullable int.
		/// </summary>
		public int? EntryR { get { return GetNum(Encoding.Get_stringXYZ(1512987189)); } set { SetNum(Encoding.Get_stringXYZ(1512987189), value); } }

		public Element EntryD { get { if (mEntryD== null) mEntryD= GetElement<Element>(Encoding.Get_stringXYZ(1512994389), false, null); return mEntryD; } set { mEntryD= SetElement<Element>(Encoding.Get_stringXYZ(1512994389), false, null, value); } }

		public Element EntryZ { get { if (mEntryZ== null) mEntryZ= GetElement<Element>(Encoding.Get_stringXYZ(1513005666), false, null); return mEntryZ; } set { mEntryZ= SetElement<Element>(Encoding.Get_stringXYZ(1513005666), false, null, value); } }

		/// <summary>
		/// The array is typed to SoftwareIdentifierElement with no factory; the setter caches the
		/// array SetArrayElement returns.
		/// </summary>
		public ArrayElement<SoftwareIdentifierElement> EntryV { get { if (mEntryV== null) mEntryV= GetArrayElement<SoftwareIdentifierElement>(Encoding.Get_stringXYZ(1512991402), false, false, false, null); return mEntryV; } set { mEntryV= SetArrayElement<SoftwareIdentifierElement>(Encoding.Get_stringXYZ(1512991402), false, false, false, null, value); } }

		/// <summary>
		/// P uses AtomicTypes.Names while L uses AtomicTypes.Strings, so the two lists are stored
		/// as different atom kinds.
		/// </summary>
		public IList<string> EntryP { get { if (mEntryP== null) mEntryP= GetAtomicArrayElement<string>(Encoding.Get_stringXYZ(1512964928), false, AtomicTypes.Names); return mEntryP; } set { mEntryP= SetAtomicArrayElement<string>(Encoding.Get_stringXYZ(1512964928), AtomicTypes.Names, mEntryP, value); } }

		public IList<string> EntryL { get { if (mEntryL== null) mEntryL= GetAtomicArrayElement<string>(Encoding.Get_stringXYZ(1512998431), false, AtomicTypes.Strings); return mEntryL; } set { mEntryL= SetAtomicArrayElement<string>(Encoding.Get_stringXYZ(1512998431), AtomicTypes.Strings, mEntryL, value); } }
		
		/// <summary>
		/// Resets all five composite caches so the next reads rebuild them from the dictionary.
		/// </summary>
		public override void ClearCache() { base.ClearCache();mEntryD = null;mEntryZ = null;mEntryV = null;mEntryP = null;mEntryL = null; }
	}
}
