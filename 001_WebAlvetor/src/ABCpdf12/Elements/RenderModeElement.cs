/*
 * Wraps a dictionary whose EntrySubtype is required and must be one of a fixed set of names. It
 * also carries an optional EntryType, an array EntryAC, an EntryFC that may be a name or an array,
 * and two reals, EntryO and EntryCV. EntryAC and EntryFC are cached in protected fields filled on
 * first read and cleared by ClearCache, while the name and real entries go straight to the
 * dictionary. Validate checks the names against their allowed values and validates every non-null
 * item in EntryAC and in an array-form EntryFC. It reports any exception against this element.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

using WebAlvetor.ABCpdf12;
namespace WebAlvetor.ABCpdf12.Elements
{
#pragma warning disable 1591
	
	public class RenderModeElement : Element
	{
		public RenderModeElement()
			: base()
		{
		}
		public RenderModeElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882)); 
		}
		public RenderModeElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830)); 
		}
		public RenderModeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		
		/// <summary>
		/// Only dictionary atoms are accepted, and only after the base binding succeeds.
		/// </summary>
		override public bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryAC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryFC;
		
		override public object Clone()
		{
			return Element.Clone<RenderModeElement>(this, Indirect);
		}
		
		/// <summary>
		/// Only the EntrySubtype key is added to the keys the base class requires.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1512964490) });
		}
		
		/// <summary>
		/// All six keys of this type map to PDF10 when the base returns zero; unknown keys still
		/// return zero.
		/// </summary>
		override public PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != 0) return version;
			if (entry == am.bkj(1512978064))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512964490))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512993904))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513019649))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512994265))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513019678))
			{
				version = PDFVersion.PDF10;
			}
			return version;
		}
		
		override public void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				
				validation.Start(am.bkj(1512978064));
				var type = EntryType;
				// EntryType is optional: null passes, and any value other than the one accepted
				// name is reported.
				if (type != am.bkj(1513012653) && type != null)
				{
					validation.ReportIncorrectEntryValue(type);  
				}
				
				validation.Start(am.bkj(1512964490));
				var subtype = EntrySubtype;
				if (subtype == null)
				{
					validation.ReportMissingRequiredEntry(); 
				}
				if (subtype != null)
				{
					var knownSubtype = false;
					// Switching on the length first means each subtype is compared only with the
					// one or two allowed names of that length. For a subtype of length 5, a single
					// comparison decides. Lengths with no case fall to default and leave
					// knownSubtype false, so the value is reported.
					switch (subtype.Length)
					{
						case 14: 
							knownSubtype = subtype == am.bkj(1513021155) || subtype == am.bkj(1513021172);
							break;
						case 11: 
							knownSubtype = subtype == am.bkj(1512998448) || subtype == am.bkj(1513021145);
							break;
						case 15: 
							knownSubtype = subtype == am.bkj(1513021019) || subtype == am.bkj(1513020973);
							break;
						case 12: 
							knownSubtype = subtype == am.bkj(1513020983) || subtype == am.bkj(1513020954);
							break;
						case 5: 
							knownSubtype = subtype == am.bkj(1513019671);
							break;
						case 20: 
							knownSubtype = subtype == am.bkj(1513021103);
							break;
						case 22: 
							knownSubtype = subtype == am.bkj(1513021066);
							break;
						case 29: 
							knownSubtype = subtype == am.bkj(1513021079);
							break;
						case 9: 
							knownSubtype = subtype == am.bkj(1513021003);
							break;
						case 8: 
							knownSubtype = subtype == am.bkj(1513019449);
							break;
						case 18: 
							knownSubtype = subtype == am.bkj(1513021417);
							break;
						default: 
							break;
					}
					if (!knownSubtype)
					{
						validation.ReportIncorrectEntryValue(subtype);  
					}
				}
				
				validation.Start(am.bkj(1512993904));
				var acArray = EntryAC;
				if (acArray != null)
				{
					var acCount = acArray.Count;
					try
					{
						// Reading EntryAC just above filled this field. Its context is cleared in
						// finally even if an item throws.
						mEntryAC.ValidationContext = ValidationContext;
						for (var i = 0; i < acCount; ++i)
						{
							var item = acArray[i];
							if (item != null) item.Validate(validation);
						}
					}
					finally
					{
						mEntryAC.ValidationContext = null;
					}
				}
				
				validation.Start(am.bkj(1513019649));
				var fC = EntryFC;
				// A name-form EntryFC must equal one accepted name; the null check on Text means a
				// null name is not reported.
				if (fC != null && fC.Atom is NameAtom)
				{
					var nameAtomFC = ((NameAtom)fC.Atom).Text;
					if (nameAtomFC != am.bkj(1512993865) && nameAtomFC != null)
					{
						validation.ReportIncorrectEntryValue(nameAtomFC);  
					}
				}
				// The array form is recognised from the runtime type's generic definition. Its
				// items are then validated one by one, with nulls skipped.
				if (fC != null && fC.GetType().IsGenericType && fC.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
				{
					var arrayFC = (IList<Element>)fC;
					if (arrayFC != null)
					{
						var arrayFCCount = arrayFC.Count;
						for (var i = 0; i < arrayFCCount; ++i)
						{
							var item = arrayFC[i];
							if (item != null) item.Validate(validation);
						}
					}
				}
				
				validation.Start(am.bkj(1512994265));
				// EntryO and EntryCV are read inside the try, so an exception from reading them
				// goes to ReportException. No value of either is rejected.
				var o = EntryO;
				
				validation.Start(am.bkj(1513019678));
				var cV = EntryCV;
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		public string EntryType
		{
			get
			{
				return GetName(am.bkj(1512978064));
			}
			set
			{
				SetName(am.bkj(1512978064), value);
			}
		}
		
		public string EntrySubtype
		{
			get
			{
				return GetName(am.bkj(1512964490));
			}
			set
			{
				SetName(am.bkj(1512964490), value);
			}
		}
		
		public ArrayElement<Element> EntryAC
		{
			get
			{
				if (mEntryAC == null) mEntryAC = GetArrayElement<Element>(am.bkj(1512993904), false, false, false, ElementFactories.AutodetectFactory);
				return mEntryAC;
			}
			set
			{
				mEntryAC = SetArrayElement<Element>(am.bkj(1512993904), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		
		public Element EntryFC
		{
			get
			{
				// Resolves through Host to test the stored type. A name becomes a plain Element
				// over the unresolved atom, and an array becomes a cached ArrayElement. Any other
				// type, like an absent entry, leaves the cache null, so the next read resolves
				// again.
				if (mEntryFC == null)
				{
					var atom = DictAtom[am.bkj(1513019649)];
					var value = Host.Resolve(atom);
					if (value != null)
					{
						if (value is NameAtom)
						{
							mEntryFC = new Element(atom, Host);
						}
						else if (value is ArrayAtom)
						{
							mEntryFC = GetArrayElement<Element>(am.bkj(1513019649), false, false, false, ElementFactories.AutodetectFactory);
						}
					}
				}
				return mEntryFC;
			}
			set
			{
				// Name-form values go through SetElement. Any other non-null value is passed to
				// SetArrayElement after an as cast to ArrayElement<Element>, and null clears the
				// entry.
				if (value != null && value.Atom is NameAtom)
				{
					mEntryFC = SetElement<Element>(am.bkj(1513019649), false, ElementFactories.AutodetectFactory, value);
				}
				else if (value != null)
				{
					mEntryFC = SetArrayElement<Element>(am.bkj(1513019649), false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				}
				else
				{
					mEntryFC = SetElement<Element>(am.bkj(1513019649), false, null, null);
				}
			}
		}
		
		public double? EntryO
		{
			get
			{
				return GetReal(am.bkj(1512994265));
			}
			set
			{
				SetReal(am.bkj(1512994265), value);
			}
		}
		
		public double? EntryCV
		{
			get
			{
				return GetReal(am.bkj(1513019678));
			}
			set
			{
				SetReal(am.bkj(1513019678), value);
			}
		}
		
		/// <summary>
		/// Clears the two element caches; the name and real entries read the dictionary on each
		/// access.
		/// </summary>
		override public void ClearCache()
		{
			base.ClearCache();
			mEntryAC = null;
			mEntryFC = null;
		}
	}
#pragma warning restore 1591
}
