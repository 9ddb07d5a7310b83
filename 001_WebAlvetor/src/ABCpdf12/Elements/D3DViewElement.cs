/*
 * Wraps a PDF dictionary that describes a 3D view and exposes its entries as typed properties. It
 * also reports the PDF version each entry key needs and checks the dictionary's contents against
 * fixed rules. The scalar entries (Type, XN, IN, CO, NR, MS) are read from the underlying atom on
 * every access. The array and sub-dictionary entries are loaded once into protected fields and
 * reused until a setter replaces them or ClearCache drops them. Validate walks the entries in a
 * fixed order, opening a validation scope for each key. It relies on the property getters having
 * filled the cached fields before it points each array's ValidationContext at the current
 * validation and later resets it.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;

	using WebAlvetor.ABCpdf12.Objects;

	public class D3DViewElement : Element
	{
		/// <summary>
		/// Cached wrappers for the array and dictionary entries. Each is filled lazily by its Entry
		/// property getter and replaced by its setter, and ClearCache resets all of them to null,
		/// so any new cached field must also be cleared there.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double>		mEntryC2W;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string>		mEntryU3DPath;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected ProjectionElement					mEntryP;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected FormXObjectElement				mEntryO;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected D3DBackgroundElement				mEntryBG;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected RenderModeElement					mEntryRM;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected D3DLightingSchemeElement			mEntryLS;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected ArrayElement<D3DCrossSectionElement> mEntrySA;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected ArrayElement<D3DNodeElement>		mEntryNA;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected ArrayElement<D3DMeasurementElement> mEntryMA;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected ImageXObjectElement				mEntrySnapshot;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected ArrayElement<ViewParamsElement>	mEntryParams;

		/// <summary>
		/// New views default to being indirect objects; the relation constructor may still override
		/// this after chaining here.
		/// </summary>
		public					D3DViewElement()
		{
			Indirect = true;
		}

		public					D3DViewElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, IndirectObject host)
			: this()
		{
			// Throws when the atom cannot be assigned; with the Assign override below, that
			// includes any atom that is not a dictionary atom.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Local.GetValue(175));
			}
		}

		public					D3DViewElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Local.GetValue(74));
			}
		}

		/// <summary>
		/// Default keeps the indirect setting from the parameterless constructor, while Indirect
		/// and Direct force it either way. The object is then created in the relation's host, so
		/// relation must not be null.
		/// </summary>
		public					D3DViewElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}

		public override bool	Assign(WebAlvetor.ABCpdf12.Atoms.Atom atom, IndirectObject host)
		{
			// Base assignment runs first; the result is false when it fails or when the assigned
			// atom is not a dictionary atom.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf12.Atoms.DictAtom;
		}

		public override object	Clone()
		{
			// The copy keeps this view's current Indirect setting.
			return Element.Clone<D3DViewElement>(this, Indirect);
		}

		#region Element Members

		internal override void	GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			// Adds the keys read by EntryXN, EntryC2W and EntryU3DPath after whatever the base
			// class requires.
			entries.AddRange(new string[] { Local.GetValue(137), Local.GetValue(127), Local.GetValue(92) });
		}

		public override PDFVersion	GetEntryVersion(string entry)
		{
			// A version found by the base class wins. Only when it returns None is the local table
			// consulted, and keys not listed there stay None.
			PDFVersion ret = base.GetEntryVersion (entry);
			if(ret != PDFVersion.None)
				return ret;
			switch (entry)
			{
				case "Type":
					ret = PDFVersion.PDF10;
					break;
				case "XN":
					ret = PDFVersion.PDF10;
					break;
				case "IN":
					ret = PDFVersion.PDF10;
					break;
				case "C2W":
					ret = PDFVersion.PDF10;
					break;
				case "U3DPath":
					ret = PDFVersion.PDF10;
					break;
				case "CO":
					ret = PDFVersion.PDF10;
					break;
				case "P":
					ret = PDFVersion.PDF10;
					break;
				case "O":
					ret = PDFVersion.PDF10;
					break;
				case "BG":
					ret = PDFVersion.PDF10;
					break;
				// RM, LS, SA, NA and NR need PDF17; MA, Snapshot and Params need PDF17Extension3;
				// the other listed keys map to PDF10. For example, "NA" gives PDF17 when the base
				// class returns None for it.
				case "RM":
					ret = PDFVersion.PDF17;
					break;
				case "LS":
					ret = PDFVersion.PDF17;
					break;
				case "SA":
					ret = PDFVersion.PDF17;
					break;
				case "NA":
					ret = PDFVersion.PDF17;
					break;
				case "NR":
					ret = PDFVersion.PDF17;
					break;
				case "MS":
					ret = PDFVersion.PDF10;
					break;
				case "MA":
					ret = PDFVersion.PDF17Extension3;
					break;
				case "Snapshot":
					ret = PDFVersion.PDF17Extension3;
					break;
				case "Params":
					ret = PDFVersion.PDF17Extension3;
					break;
				default:
					break;
			}
			return ret;
		}

		public override void	Validate(WebAlvetor.ABCpdf12.Validation validation)
		{
			try
			{
				// When Start declines this element the method returns at once, but the finally
				// block still clears ValidationContext and calls Finish.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// Set after the base check so that the nested array reads and the not-indirect
				// reports below go to this validation; the outer finally clears it again.
				ValidationContext = validation;

				validation.Start(Local.GetValue(20));
				string	type = EntryType;
				// An absent Type is accepted; any other name than the expected one is reported
				// with its value.
				if (type != Local.GetValue(193) && type != null)
				{
					validation.ReportIncorrectEntryValue(type);
				}

				validation.Start(Local.GetValue(137));
				// XN is the only key whose absence this method reports as a missing required
				// entry.
				if (EntryXN == null)
				{
					validation.ReportMissingRequiredEntry();
				}

				validation.Start(Local.GetValue(113));
				// IN is read under its own scope, but no value rule is applied to it.
				string	entryIN = EntryIN;

				validation.Start(Local.GetValue(127));
				IList<double>	entryC2W = EntryC2W;
				if (entryC2W != null)
				{
					int	count = entryC2W.Count;
					// C2W must hold exactly 12 numbers. A wrong count is reported but the elements
					// are still read; for example, 9 entries gives a report of 12 expected against
					// 9 found.
					if (count != 12)
					{
						validation.ReportIncorrectNumberOfEntries(12, count);
					}
					try
					{
						// mEntryC2W is non-null here because the EntryC2W getter stores into it
						// and returns it. The finally resets the context so the cached array does
						// not keep pointing at a finished validation.
						mEntryC2W.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							// Each element is read through the array while its context is set; the
							// values themselves are discarded.
							double	elem = entryC2W[i];
						}
					}
					finally
					{
						mEntryC2W.ValidationContext = null;
					}
				}

				validation.Start(Local.GetValue(92));
				IList<string>	entryU3DPath = EntryU3DPath;
				if (entryU3DPath != null)
				{
					// Paths have no count rule; each string is only read while the array's context
					// is set.
					int	count = entryU3DPath.Count;
					try
					{
						mEntryU3DPath.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							string	elem = entryU3DPath[i];
						}
					}
					finally
					{
						mEntryU3DPath.ValidationContext = null;
					}
				}

				validation.Start(Local.GetValue(110));
				double?	entryCO = EntryCO;
				// Null passes and so does zero; only a negative value is reported, e.g. -2.5 is
				// reported as its ToString text.
				if (entryCO != null && entryCO < 0)
				{
					validation.ReportIncorrectEntryValue(entryCO.ToString());
				}

				validation.Start(Local.GetValue(132));
				ProjectionElement	entryP = EntryP;
				if (entryP != null)
				{
					entryP.Validate(validation);
				}

				validation.Start(Local.GetValue(90));
				FormXObjectElement	entryO = EntryO;
				if (entryO != null)
				{
					// O has to be an indirect reference. A direct form is reported but still
					// validated.
					if (entryO.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entryO.Validate(validation);
				}

				validation.Start(Local.GetValue(95));
				D3DBackgroundElement	entryBG = EntryBG;
				if (entryBG != null)
				{
					entryBG.Validate(validation);
				}

				validation.Start(Local.GetValue(99));
				RenderModeElement	entryRM = EntryRM;
				if (entryRM != null)
				{
					entryRM.Validate(validation);
				}

				validation.Start(Local.GetValue(121));
				D3DLightingSchemeElement	entryLS = EntryLS;
				if (entryLS != null)
				{
					entryLS.Validate(validation);
				}

				validation.Start(Local.GetValue(115));
				ArrayElement<D3DCrossSectionElement>	entrySA = EntrySA;
				if (entrySA != null)
				{
					// Cross sections are validated one by one and null slots are skipped; NA, MA
					// and Params below follow the same pattern.
					int	count = entrySA.Count;
					try
					{
						mEntrySA.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							D3DCrossSectionElement	elem = entrySA[i];
							if (elem != null)
							{
								elem.Validate(validation);
							}
						}
					}
					finally
					{
						mEntrySA.ValidationContext = null;
					}
				}

				validation.Start(Local.GetValue(106));
				ArrayElement<D3DNodeElement>	entryNA = EntryNA;
				if (entryNA != null)
				{
					int	count = entryNA.Count;
					try
					{
						mEntryNA.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							D3DNodeElement	elem = entryNA[i];
							if (elem != null)
							{
								elem.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryNA.ValidationContext = null;
					}
				}

				validation.Start(Local.GetValue(97));
				// NR is read, but no value rule applies to it.
				bool?	entryNR = EntryNR;

				validation.Start(Local.GetValue(131));
				string	entryMS = EntryMS;
				// MS passes when absent or equal to either of the two allowed names; anything else
				// is reported.
				if (entryMS != Local.GetValue(56) && entryMS != Local.GetValue(88) && entryMS != null)
				{
					validation.ReportIncorrectEntryValue(entryMS);
				}

				validation.Start(Local.GetValue(112));
				ArrayElement<D3DMeasurementElement>	entryMA = EntryMA;
				if (entryMA != null)
				{
					int	count = entryMA.Count;
					try
					{
						mEntryMA.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							D3DMeasurementElement	elem = entryMA[i];
							if (elem != null)
							{
								elem.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryMA.ValidationContext = null;
					}
				}

				validation.Start(Local.GetValue(105));
				ImageXObjectElement	entrySnapshot = EntrySnapshot;
				if (entrySnapshot != null)
				{
					// Snapshot, like O, must be an indirect object; a direct one is reported and
					// then still validated.
					if (entrySnapshot.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entrySnapshot.Validate(validation);
				}

				validation.Start(Local.GetValue(114));
				ArrayElement<ViewParamsElement>	entryParams = EntryParams;
				if (entryParams != null)
				{
					int	count = entryParams.Count;
					try
					{
						mEntryParams.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							ViewParamsElement	elem = entryParams[i];
							if (elem != null)
							{
								elem.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryParams.ValidationContext = null;
					}
				}
			}
			catch (Exception e)
			{
				// Exceptions from any entry check are reported against this element instead of
				// escaping, so the entries after the failing one are left unchecked.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		/// <summary>
		/// The scalar entries here and below are not cached: each get and set goes straight to the
		/// underlying dictionary.
		/// </summary>
		public	string								EntryType
		{
			get
			{
				return GetName(Local.GetValue(20));
			}
			set
			{
				SetName(Local.GetValue(20), value);
			}
		}

		public	string								EntryXN
		{
			get
			{
				return GetString(Local.GetValue(137));
			}
			set
			{
				SetString(Local.GetValue(137), value);
			}
		}

		public	string								EntryIN
		{
			get
			{
				return GetString(Local.GetValue(113));
			}
			set
			{
				SetString(Local.GetValue(113), value);
			}
		}

		public	IList<double>						EntryC2W
		{
			get
			{
				// Loaded once from the dictionary as a numeric array. Later reads return the
				// cached wrapper until ClearCache or the setter replaces it.
				if (mEntryC2W == null)
				{
					mEntryC2W = GetAtomicArrayElement<double>(Local.GetValue(127), false, AtomicTypes.Numbers);
				}
				return mEntryC2W;
			}
			set
			{
				// Writes through to the dictionary and keeps whatever wrapper
				// SetAtomicArrayElement hands back as the new cache.
				mEntryC2W = SetAtomicArrayElement<double>(Local.GetValue(127), AtomicTypes.Numbers, mEntryC2W, value);
			}
		}

		public	IList<string>						EntryU3DPath
		{
			get
			{
				if (mEntryU3DPath == null)
				{
					mEntryU3DPath = GetAtomicArrayElement<string>(Local.GetValue(92), true, AtomicTypes.Strings);
				}
				return mEntryU3DPath;
			}
			set
			{
				mEntryU3DPath = SetAtomicArrayElement<string>(Local.GetValue(92), AtomicTypes.Strings, mEntryU3DPath, value);
			}
		}

		public	double?								EntryCO
		{
			get
			{
				return GetReal(Local.GetValue(110));
			}
			set
			{
				SetReal(Local.GetValue(110), value);
			}
		}

		public	ProjectionElement					EntryP
		{
			get
			{
				if (mEntryP == null)
				{
					mEntryP = GetElement<ProjectionElement>(Local.GetValue(132), false, null);
				}
				return mEntryP;
			}
			set
			{
				mEntryP = SetElement<ProjectionElement>(Local.GetValue(132), false, null, value);
			}
		}

		public	FormXObjectElement					EntryO
		{
			get
			{
				if (mEntryO == null)
				{
					mEntryO = GetElement<FormXObjectElement>(Local.GetValue(90), true, null);
				}
				return mEntryO;
			}
			set
			{
				mEntryO = SetElement<FormXObjectElement>(Local.GetValue(90), true, null, value);
			}
		}

		public	D3DBackgroundElement				EntryBG
		{
			get
			{
				if (mEntryBG == null)
				{
					mEntryBG = GetElement<D3DBackgroundElement>(Local.GetValue(95), false, null);
				}
				return mEntryBG;
			}
			set
			{
				mEntryBG = SetElement<D3DBackgroundElement>(Local.GetValue(95), false, null, value);
			}
		}

		public	RenderModeElement					EntryRM
		{
			get
			{
				if (mEntryRM == null)
				{
					mEntryRM = GetElement<RenderModeElement>(Local.GetValue(99), false, null);
				}
				return mEntryRM;
			}
			set
			{
				mEntryRM = SetElement<RenderModeElement>(Local.GetValue(99), false, null, value);
			}
		}

		public	D3DLightingSchemeElement			EntryLS
		{
			get
			{
				if (mEntryLS == null)
				{
					mEntryLS = GetElement<D3DLightingSchemeElement>(Local.GetValue(121), false, null);
				}
				return mEntryLS;
			}
			set
			{
				mEntryLS = SetElement<D3DLightingSchemeElement>(Local.GetValue(121), false, null, value);
			}
		}

		public	ArrayElement<D3DCrossSectionElement>	EntrySA
		{
			get
			{
				if (mEntrySA == null)
				{
					mEntrySA = GetArrayElement<D3DCrossSectionElement>(Local.GetValue(115), false, false, false, null);
				}
				return mEntrySA;
			}
			set
			{
				mEntrySA = SetArrayElement<D3DCrossSectionElement>(Local.GetValue(115), false, false, false, null, value);
			}
		}

		public	ArrayElement<D3DNodeElement>		EntryNA
		{
			get
			{
				if (mEntryNA == null)
				{
					mEntryNA = GetArrayElement<D3DNodeElement>(Local.GetValue(106), false, false, false, null);
				}
				return mEntryNA;
			}
			set
			{
				mEntryNA = SetArrayElement<D3DNodeElement>(Local.GetValue(106), false, false, false, null, value);
			}
		}

		public	bool?								EntryNR
		{
			get
			{
				return GetBool(Local.GetValue(97));
			}
			set
			{
				SetBool(Local.GetValue(97), value);
			}
		}

		public	string								EntryMS
		{
			get
			{
				return GetName(Local.GetValue(131));
			}
			set
			{
				SetName(Local.GetValue(131), value);
			}
		}

		public	ArrayElement<D3DMeasurementElement>	EntryMA
		{
			get
			{
				if (mEntryMA == null)
				{
					// Measurements are built with ElementFactories.AutodetectFactory, while the
					// other array entries pass no factory.
					mEntryMA = GetArrayElement<D3DMeasurementElement>(Local.GetValue(112), false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryMA;
			}
			set
			{
				mEntryMA = SetArrayElement<D3DMeasurementElement>(Local.GetValue(112), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		public	ImageXObjectElement					EntrySnapshot
		{
			get
			{
				if (mEntrySnapshot == null)
				{
					mEntrySnapshot = GetElement<ImageXObjectElement>(Local.GetValue(105), true, null);
				}
				return mEntrySnapshot;
			}
			set
			{
				mEntrySnapshot = SetElement<ImageXObjectElement>(Local.GetValue(105), true, null, value);
			}
		}

		public	ArrayElement<ViewParamsElement>		EntryParams
		{
			get
			{
				if (mEntryParams == null)
				{
					mEntryParams = GetArrayElement<ViewParamsElement>(Local.GetValue(114), false, false, false, null);
				}
				return mEntryParams;
			}
			set
			{
				mEntryParams = SetArrayElement<ViewParamsElement>(Local.GetValue(114), false, false, false, null, value);
			}
		}

		public override void	ClearCache()
		{
			// The base cache is cleared first, then every cached entry wrapper, so the next getter
			// reloads from the dictionary. The uncached scalar entries need nothing here.
			base.ClearCache();

			mEntryC2W = null;
			mEntryU3DPath = null;
			mEntryP = null;
			mEntryO = null;
			mEntryBG = null;
			mEntryRM = null;
			mEntryLS = null;
			mEntrySA = null;
			mEntryNA = null;
			mEntryMA = null;
			mEntrySnapshot = null;
			mEntryParams = null;
		}
	}
}
