/*
 * Wraps a PDF dictionary atom that describes one FDF form field and exposes its entries as typed
 * properties that read from and write to that dictionary. Object-valued entries are resolved
 * lazily on first get and cached in the protected fields. ClearCache drops every cached wrapper,
 * so the next get rebuilds it from the dictionary. Validate walks the entries in a fixed order,
 * naming each one on the Validation object and recursing into child elements. GetRequiredEntries
 * supplies the required key, and GetEntryVersion gives the minimum PDF version for each key.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Implements the Field Dictionary.
	/// </summary>
	public class FDFFieldElement : Element
	{
		#region protected variables

		/// <exclude />
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected ArrayElement<FieldElement> mEntryKids;
		/// <exclude />
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected Element mEntryV;
		/// <exclude />
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AppearanceElement mEntryAP;
		/// <exclude />
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AppearanceElement mEntryAPRef;
		/// <exclude />
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected IconFitElement mEntryIF;
		/// <exclude />
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected ArrayElement<Element> mEntryOpt;
		/// <exclude />
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected ActionElement mEntryA;
		/// <exclude />
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected FormFieldAdditionalActionsElement mEntryAA;
		/// <exclude />
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected Element mEntryRV;
		#endregion

		#region internal static variables

		private static class CachedFactories
		{
			public static Element.Factory FirstFactory;
			public static Element.Factory SecondFactory;
		}
		#endregion

		#region constructors and initialization

		/// <summary>
		/// Constructs an empty instance.
		/// Use this constructor if you want to create a new dictionary from scratch.
		/// </summary>
		public FDFFieldElement() : base() { }

		/// <summary>
		/// Constructs from atom and host.
		/// </summary>
		/// <param name="atom">Dict atom backing this element; cannot be 'Null'.</param>
		/// <param name="host">The containing object; cannot be 'Null'.</param>
		public FDFFieldElement(Atom atom, IndirectObject host) : this()
		{
			// The constructor throws if the base assignment fails or if the atom is not a
			// dictionary, which the Assign override below requires, so no half-built wrapper
			// escapes.
			if (!Assign(atom, host)) throw new System.ArgumentException("Cannot construct Element from Atom");
		}
		/// <summary>
		/// Constructs from an indirect object that has a dictionary atom.
		/// </summary>
		/// <param name="obj">An indirect object with a dictionary atom; cannot be 'Null'.</param>
		public FDFFieldElement(IndirectObject obj) : this()
		{
			// A failed assignment throws ArgumentException rather than returning a wrapper with no
			// backing dictionary.
			if (!Assign(obj)) throw new System.ArgumentException("Cannot construct Element from IndirectObject");
		}
		/// <summary>
		/// Constructs an instance and assigns it to a relation.
		/// </summary>
		/// <param name="relation">The sibling or parent element used to identify the host object.</param>
		/// <param name="options">Whether the element remains direct or is made indirect.</param>
		public FDFFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the explicit Indirect and Direct options touch the flag, and Default leaves
			// whatever the base constructor set. The flag is settled before Create runs, and
			// relation is used only for its Host, so a null relation throws
			// NullReferenceException.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <exclude />
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Because of the short-circuit, the dictionary check only looks at this.Atom after the
			// base has accepted and stored the atom.
			return (base.Assign(atom, host) && this.Atom is DictAtom);
		}
		#endregion

		#region public functions

		/// <summary>
		/// Produces a clone of the element.
		/// The clone will be indirect if the original element was indirect.
		/// </summary>
		/// <returns>The new element.</returns>
		public override object Clone()
		{
			return Element.Clone(this, this.Indirect);
		}
		#endregion

		#region internal functions
		internal override void GetRequiredEntries(List<string> entries)
		{
			// The base list is filled first, so T is added on top of whatever Element itself
			// requires.
			base.GetRequiredEntries(entries);
			// These entries are appended after whatever the base class requires. Validate reports
			// the same entry when it is missing.
			entries.AddRange(new string[] { "T" });
		}
		/// <exclude />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// An answer from the base class wins; this class only decides keys that the base
			// reports as Unknown, and a null key is Unknown.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version;
			if (entry == null) return PDFVersion.Unknown;
			// Dispatches on length and then on one character, so each key costs at most one full
			// string comparison. For example, "IF" has length 2 and entry[1] 'F', matches, and
			// yields PDF13. "Ff" has entry[1] 'f' and yields PDF10, while an unlisted key such as
			// "XY" falls through every case to Unknown.
			switch(entry.Length)
			{
				case 1:
					switch(entry[0])
					{
						case 'A':
							return PDFVersion.PDF10;
						case 'F':
							return PDFVersion.PDF10;
						case 'T':
							return PDFVersion.PDF10;
						case 'V':
							return PDFVersion.PDF10;
					}
					break;
				case 2:
					// Two-letter keys are separated by their second character, since "AA" and "AP"
					// share the first.
					switch(entry[1])
					{
						case 'A':
							if(entry == "AA")
							{
								return PDFVersion.PDF10;
							}
							break;
						case 'F':
							if(entry == "IF")
							{
								return PDFVersion.PDF13;
							}
							break;
						case 'P':
							if(entry == "AP")
							{
								return PDFVersion.PDF10;
							}
							break;
						case 'V':
							if(entry == "RV")
							{
								return PDFVersion.PDF15;
							}
							break;
						case 'f':
							if(entry == "Ff")
							{
								return PDFVersion.PDF10;
							}
							break;
					}
					break;
				case 3:
					if(entry == "Opt")
					{
						return PDFVersion.PDF10;
					}
					break;
				case 4:
					switch(entry[0])
					{
						case 'C':
							if(entry == "ClrF")
							{
								return PDFVersion.PDF10;
							}
							break;
						case 'K':
							if(entry == "Kids")
							{
								return PDFVersion.PDF10;
							}
							break;
						case 'S':
							if(entry == "SetF")
							{
								return PDFVersion.PDF10;
							}
							break;
					}
					break;
				case 5:
					switch(entry[0])
					{
						case 'A':
							if(entry == "APRef")
							{
								return PDFVersion.PDF13;
							}
							break;
						case 'C':
							if(entry == "ClrFf")
							{
								return PDFVersion.PDF10;
							}
							break;
						case 'S':
							if(entry == "SetFf")
							{
								return PDFVersion.PDF10;
							}
							break;
					}
					break;
			}
			return PDFVersion.Unknown;
		}
		/// <exclude />
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines this element, the return still passes through the finally
				// block, so Finish is called for every element handed to Start, accepted or not.
				if(!validation.Start(this)) return;
				base.Validate(validation);
				// ValidationContext is set only after the base validation and is cleared in
				// finally, so it is non-null only while this method checks the entries.
				ValidationContext = validation;
				// Start is called with each key name just before that key is read, so reports come
				// out in this fixed key order.
				validation.Start("Kids");
				ArrayElement<FieldElement> EntryKidsr = this.EntryKids;
				if (EntryKidsr != null)
				{
					int EntryKidsr_count = EntryKidsr.Count;
					try
					{
						// The getter has just stored this same array in mEntryKids, so the field
						// is non-null here. The array carries this element's context for the loop
						// and loses it in finally, even if a kid throws.
						mEntryKids.ValidationContext = base.ValidationContext;
						for(int i=0;i<EntryKidsr_count;i++)
						{
							FieldElement Kidsi = EntryKidsr[i];
							// Null slots in Kids are skipped rather than reported.
							if (Kidsi != null) Kidsi.Validate(validation);
						}
					}
					finally
					{
						mEntryKids.ValidationContext = null;
					}
				}
				validation.Start("T");
				// T is the entry that GetRequiredEntries adds, so it is reported
				// when absent.
				if(this.EntryT == null) validation.ReportMissingRequiredEntry();
				validation.Start("V");
				Element EntryVNd = this.EntryV;
				if (EntryVNd != null && EntryVNd.Atom is NameAtom) 
				{
					string EntryVsNms = ((NameAtom)EntryVNd.Atom).Text;
				}
				if (EntryVNd != null && EntryVNd.GetType().IsGenericType && EntryVNd.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>))
				{
					IList<string> EntryVarr = EntryVNd as IList<string>;
					if (EntryVarr != null)
					{
						int EntryVarr_count = EntryVarr.Count;
						for(int i=0;i<EntryVarr_count;i++)
						{
							string EntryVsi = EntryVarr[i];
						}
					}
				}
				// Whichever wrapper the V getter chose (name, string array, signature or stream)
				// is checked through its own Validate.
				if (EntryVNd != null) EntryVNd.Validate(validation);
				validation.Start("Ff");
				int? EntryFfn = this.EntryFf;
				validation.Start("SetFf");
				int? EntrySetFfn = this.EntrySetFf;
				validation.Start("ClrFf");
				int? EntryClrFfn = this.EntryClrFf;
				validation.Start("F");
				int? EntryFn = this.EntryF;
				validation.Start("SetF");
				int? EntrySetFn = this.EntrySetF;
				validation.Start("ClrF");
				int? EntryClrFn = this.EntryClrF;
				validation.Start("AP");
				AppearanceElement EntryAPa = this.EntryAP;
				if (EntryAPa != null) EntryAPa.Validate(validation);
				validation.Start("APRef");
				AppearanceElement EntryAPRefa = this.EntryAPRef;
				if (EntryAPRefa != null) EntryAPRefa.Validate(validation);
				validation.Start("IF");
				IconFitElement EntryIFa = this.EntryIF;
				if (EntryIFa != null) EntryIFa.Validate(validation);
				validation.Start("Opt");
				ArrayElement<Element> EntryOpta = this.EntryOpt;
				if (EntryOpta != null)
				{
					int EntryOpta_count = EntryOpta.Count;
					try
					{
						// As with Kids, the getter has just set mEntryOpt to the array being
						// looped, so the field is non-null here.
						mEntryOpt.ValidationContext = base.ValidationContext;
						for(int i=0;i<EntryOpta_count;i++)
						{
							Element Opti = EntryOpta[i];
							if (Opti != null) Opti.Validate(validation);
						}
					}
					finally
					{
						mEntryOpt.ValidationContext = null;
					}
				}
				validation.Start("A");
				ActionElement EntryAa = this.EntryA;
				if (EntryAa != null) EntryAa.Validate(validation);
				validation.Start("AA");
				FormFieldAdditionalActionsElement EntryAAa = this.EntryAA;
				if (EntryAAa != null) EntryAAa.Validate(validation);
				validation.Start("RV");
				Element EntryRVNd = this.EntryRV;
				if (EntryRVNd != null && EntryRVNd.Atom is StringAtom) 
				{
					string EntryRVsNms = ((StringAtom)EntryRVNd.Atom).Text;
				}
				// RV may be a plain string element or a text stream, and either is checked through
				// its own Validate.
				if (EntryRVNd != null) EntryRVNd.Validate(validation);
				return;
			}
			catch(System.Exception e_)
			{
				// An exception from any entry goes to the Validation object instead of
				// propagating, so it ends the walk for this element but not for the caller.
				validation.ReportException(this, e_);
				return;
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region public variables

		/// <exclude />
		public ArrayElement<FieldElement> EntryKids
		{
			get 
			{
				// The wrapper is built once and reused until ClearCache or the setter replaces it.
				if(mEntryKids == null) mEntryKids = GetArrayElement<FieldElement>("Kids", true, false, false, ElementFactories.FieldElementFromAtom);
				return mEntryKids;
			}
			// The cache holds what SetArrayElement returned rather than value itself.
			set { mEntryKids = SetArrayElement<FieldElement>("Kids", true, false, false, ElementFactories.FieldElementFromAtom, value); }
		}

		/// <exclude />
		public string EntryT
		{
			// T has no cache field, so each get reads the string straight from the dictionary.
			get { return GetString("T"); }
			set { SetString("T", value); }
		}

		/// <exclude />
		public Element EntryV
		{
			get 
			{
				// A cached V is reused. When V is absent or resolves to the null object, the field
				// stays null, so the dictionary is looked up again on each get.
				if(mEntryV == null) 
				{
					Atom atom = this.DictAtom["V"];
					// Resolve follows an indirect reference so the type tests see the target
					// object, while the name case wraps the original atom.
					Atom value = Host.Resolve(atom);
					if (value != null)
					{
						// The type tests run in order: a name is wrapped as it is, and an array or
						// single string becomes a string array. A dictionary with a T, Print or
						// TransformParams key becomes a SignatureElement, and any other value is
						// read as a StreamElement. For example, a dictionary holding only a Print
						// key is read as a signature.
						if (value is NameAtom) mEntryV = new Element(atom, Host);
						else if (value is ArrayAtom || value is StringAtom) mEntryV = GetAtomicArrayElement<string>("V", true, AtomicTypes.Strings);
						else if (value is NullAtom) mEntryV = null;
						else if (value is DictAtom && (((DictAtom)value)["T"] != null || ((DictAtom)value)["Print"] != null || ((DictAtom)value)["TransformParams"] != null)) mEntryV = GetElement<SignatureElement>("V", false, null);
						else mEntryV = GetElement<StreamElement>("V", false);
					}
				}
				return mEntryV;
			}
			set { 
				// The checks run in order, so a value whose atom is a name is stored as a plain
				// element whatever its wrapper type. A null value reaches only the last branch,
				// and every branch refreshes the cache from SetElement's result.
				if(value != null && value.Atom is NameAtom) mEntryV = SetElement<Element>("V", false, ElementFactories.AutodetectFactory, value);
				else if (value is AtomicArrayElement<string>) mEntryV = SetAtomicArrayElement<string>("V", AtomicTypes.Strings, value as AtomicArrayElement<string>, (IList<string>)value);
				else if(value != null && value.Atom is NullAtom) mEntryV = SetElement<Element>("V", false, null, value);
				else if (value is SignatureElement) mEntryV = SetElement<SignatureElement>("V", false, null, value as SignatureElement);
				else if (value is StreamElement) mEntryV = SetElement<StreamElement>("V", false, null, value as StreamElement);
				else if (value != null) mEntryV = SetElement<Element>("V", false, ElementFactories.AutodetectFactory, value);
				else mEntryV = SetElement<Element>("V", false, null, null);
			}
		}

		/// <exclude />
		public int? EntryFf
		{
			// The six flag entries have no cache, so each get and set goes straight to the
			// dictionary through GetNum and SetNum.
			get { return GetNum("Ff"); }
			set { SetNum("Ff", value); }
		}

		/// <exclude />
		public int? EntrySetFf
		{
			get { return GetNum("SetFf"); }
			set { SetNum("SetFf", value); }
		}

		/// <exclude />
		public int? EntryClrFf
		{
			get { return GetNum("ClrFf"); }
			set { SetNum("ClrFf", value); }
		}

		/// <exclude />
		public int? EntryF
		{
			get { return GetNum("F"); }
			set { SetNum("F", value); }
		}

		/// <exclude />
		public int? EntrySetF
		{
			get { return GetNum("SetF"); }
			set { SetNum("SetF", value); }
		}

		/// <exclude />
		public int? EntryClrF
		{
			get { return GetNum("ClrF"); }
			set { SetNum("ClrF", value); }
		}

		/// <exclude />
		public AppearanceElement EntryAP
		{
			get 
			{
				// AP, APRef, IF, A and AA share this pattern: each is built once by GetElement of
				// the declared type and cached until ClearCache or the setter replaces it.
				if(mEntryAP == null) mEntryAP = GetElement<AppearanceElement>("AP", false);
				return mEntryAP;
			}
			set 
			{
				mEntryAP = SetElement("AP", false, value);
			}
		}

		/// <exclude />
		public AppearanceElement EntryAPRef
		{
			get 
			{
				if(mEntryAPRef == null) mEntryAPRef = GetElement<AppearanceElement>("APRef", false);
				return mEntryAPRef;
			}
			set 
			{
				mEntryAPRef = SetElement("APRef", false, value);
			}
		}

		/// <exclude />
		public IconFitElement EntryIF
		{
			get 
			{
				if(mEntryIF == null) mEntryIF = GetElement<IconFitElement>("IF", false);
				return mEntryIF;
			}
			set 
			{
				mEntryIF = SetElement("IF", false, value);
			}
		}

		/// <exclude />
		public ArrayElement<Element> EntryOpt
		{
			get 
			{
				// Opt uses AutodetectFactory where Kids uses FieldElementFromAtom, so the two
				// arrays build their items differently.
				if(mEntryOpt == null) mEntryOpt = GetArrayElement<Element>("Opt", false, false, false, ElementFactories.AutodetectFactory);
				return mEntryOpt;
			}
			set { mEntryOpt = SetArrayElement<Element>("Opt", false, false, false, ElementFactories.AutodetectFactory, value); }
		}

		/// <exclude />
		public ActionElement EntryA
		{
			get 
			{
				if(mEntryA == null) mEntryA = GetElement<ActionElement>("A", false);
				return mEntryA;
			}
			set 
			{
				mEntryA = SetElement("A", false, value);
			}
		}

		/// <exclude />
		public FormFieldAdditionalActionsElement EntryAA
		{
			get 
			{
				if(mEntryAA == null) mEntryAA = GetElement<FormFieldAdditionalActionsElement>("AA", false);
				return mEntryAA;
			}
			set 
			{
				mEntryAA = SetElement("AA", false, value);
			}
		}

		/// <exclude />
		public Element EntryRV
		{
			get 
			{
				// RV follows the same lazy rule as V: a string is wrapped from the unresolved
				// atom, and any other resolved value is read as a TextStreamElement. A missing RV
				// leaves the field null.
				if(mEntryRV == null) 
				{
					Atom atom = this.DictAtom["RV"];
					Atom value = Host.Resolve(atom);
					if (value != null)
					{
						if (value is StringAtom) mEntryRV = new Element(atom, Host);
						else mEntryRV = GetElement<TextStreamElement>("RV", true);
					}
				}
				return mEntryRV;
			}
			set { 
				// String-backed values pass false as the second SetElement argument, while text
				// streams and other values pass true, as the text-stream getter does.
				if(value != null && value.Atom is StringAtom) mEntryRV = SetElement<Element>("RV", false, ElementFactories.AutodetectFactory, value);
				else if (value is TextStreamElement) mEntryRV = SetElement<TextStreamElement>("RV", true, null, value as TextStreamElement);
				else if (value != null) mEntryRV = SetElement<Element>("RV", true, ElementFactories.AutodetectFactory, value);
				else mEntryRV = SetElement<Element>("RV", false, null, null);
			}
		}
		#endregion

		#region internal functions

		/// <exclude />
		public override void ClearCache()
		{
			// Clearing every cache field after the base makes each property rebuild its wrapper
			// from the dictionary on the next get. T and the flag entries need no clearing because
			// they are never cached.
			base.ClearCache();
			mEntryKids = null;
			mEntryV = null;
			mEntryAP = null;
			mEntryAPRef = null;
			mEntryIF = null;
			mEntryOpt = null;
			mEntryA = null;
			mEntryAA = null;
			mEntryRV = null;
		}
		#endregion
	}
}
