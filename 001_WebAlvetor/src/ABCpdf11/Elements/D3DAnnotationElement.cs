/*
 * Wraps a PDF 3D annotation dictionary and exposes its 3DD, 3DV, 3DA, 3DI, 3DB, 3DU and GEO
 * entries as typed properties. Most properties keep their wrapper in a cache field that is filled
 * on the first get and replaced by each set, so later reads skip the dictionary. ClearCache
 * empties all six cache fields, and the next get reads the dictionary again. Validate checks the
 * Subtype name, then passes the validation on to each entry that is present, with
 * ValidationContext set only while it runs.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class D3DAnnotationElement	: AnnotationElement
	{
		#region protected

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element        mEntry3DD;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element        mEntry3DV;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected D3DActivationElement      mEntry3DA;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement       mEntry3DB;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected D3DUnitsElement        mEntry3DU;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element        mEntryGEO;

		#endregion

		#region public

		public D3DAnnotationElement()
			:	base()
		{
			// New 3D annotations default to indirect objects. The other constructors chain here
			// first, so the options constructor can still change this.
			Indirect = true;
		}

		public D3DAnnotationElement(Atom atom, IndirectObject host)
			:	this()
		{
			// Assign decides whether the atom fits. If it returns false, the constructor throws
			// instead of leaving a half-bound element.
			if (!Assign(atom, host)) throw new ArgumentException("Incompatible Atom.");
		}

		public D3DAnnotationElement(IndirectObject obj)
			:	this()
		{
			if (!Assign(obj)) throw new ArgumentException("Incompatible IndirectObject.");
		}

		public D3DAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			:	this()
		{			
			// With CreationOptions.Default neither test matches, and Indirect keeps the true set
			// by the parameterless constructor. Create uses the relation's host, so a null
			// relation fails with a NullReferenceException on relation.Host.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}		

		override public object Clone()
		{
			return D3DAnnotationElement.Clone<D3DAnnotationElement>(this, Indirect);
		}

		#region schema

		override internal void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// The base class's required entries come first, then Subtype and 3DD are appended.
			entries.AddRange(new string[]{"Subtype", "3DD"});
		}

		override public PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class wins. Only keys it reports as Unknown reach the
			// switch, and any key the switch does not list stays Unknown.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version;
			switch (entry)
			{
				case "Subtype": version = PDFVersion.PDF10; break;
				case "3DD": version = PDFVersion.PDF10; break;
				case "3DV": version = PDFVersion.PDF10; break;
				case "3DA": version = PDFVersion.PDF10; break;
				case "3DI": version = PDFVersion.PDF10; break;
				case "3DB": version = PDFVersion.PDF10; break;
				case "3DU": version = PDFVersion.PDF17Extension3; break;
				case "GEO": version = PDFVersion.PDF20; break;
			}
			return version;
		}

		override public void Validate(Validation validation)
		{			
			try
			{
				// Returning here still runs the finally block, so Finish is paired with every
				// Start(this) call, whichever way it returned.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Subtype");
				{
					var value = EntrySubtype;
					if (value == null) validation.ReportMissingRequiredEntry();
					// A null Subtype is reported only as missing, and any other value except the
					// name 3D is reported as incorrect.
					if (value != "3D" && value != null) validation.ReportIncorrectEntryValue(value);
				}

				validation.Start("3DD");
				{
					var element = Entry3DD;
					if (element != null) element.Validate(validation);
				}

				validation.Start("3DV");
				{
					var element = Entry3DV;
					if (element != null && element.Atom is NumAtom) {var value = ((NumAtom)element.Atom).Num;}
					if (element != null && element.Atom is NameAtom) 
					{
						var value = ((NameAtom)element.Atom).Text;
						// The accepted names are DV, DEFAULT and U3D, and any other name is
						// reported. The element is still validated afterwards in every case.
						switch (value)
						{
							case "DV": break;
							case "DEFAULT": break;
							case "U3D": break;
							case null: break;
							default: validation.ReportIncorrectEntryValue(value); break;
						}
					}
					if (element != null && element.Atom is StringAtom) {var value = ((StringAtom)element.Atom).Text;}
					if (element != null) element.Validate(validation);
				}

				validation.Start("3DA");
				{
					var element = Entry3DA;
					if (element != null) element.Validate(validation);
				}

				validation.Start("3DI");
				{
					var value = Entry3DI;				
				}

				validation.Start("3DB");
				{
					var element = Entry3DB;
					if (element != null) element.Validate(validation);
				}

				validation.Start("3DU");
				{
					var element = Entry3DU;
					if (element != null) element.Validate(validation);
				}

				validation.Start("GEO");
				{
					var element = EntryGEO;
					if (element != null) element.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				// An exception from any entry is reported rather than rethrown, so the entries
				// after the failing one are not checked in that pass.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}			
		}

		#endregion
		#region Properties

		public  Element Entry3DD
		{
			get
			{				
				if (mEntry3DD == null)
				{
					var atom = DictAtom["3DD"];
					// The atom goes through Host.Resolve before its type is tested, so the choice
					// depends on the resolved object.
					var sub = Host.Resolve(atom);
					if (sub != null)
					{
						// A dictionary without an FF key becomes a D3DReferenceElement. Anything
						// else becomes a D3DStreamElement, including a dictionary that has FF.
						if (sub is DictAtom && ((DictAtom)sub)["FF"] == null) mEntry3DD = GetElement<D3DReferenceElement>("3DD", false);
						else mEntry3DD = GetElement<D3DStreamElement>("3DD", false);
					}
				}
				return mEntry3DD;
			}
			set
			{
				// Known wrapper types keep their type. Other non-null elements go through
				// AutodetectFactory, and null is passed with no factory. In every case the cache
				// holds whatever SetElement returns.
				if (value is D3DReferenceElement) mEntry3DD = SetElement<D3DReferenceElement>("3DD", false, value:value as D3DReferenceElement);
				else if (value is D3DStreamElement) mEntry3DD = SetElement<D3DStreamElement>("3DD", false, value:value as D3DStreamElement);
				else if (value != null) mEntry3DD = SetElement<Element>("3DD", false, ElementFactories.AutodetectFactory, value);					
				else mEntry3DD = SetElement<Element>("3DD", false, factory:null, value:null);
			}
		}
		public  Element Entry3DV
		{
			get
			{				
				if (mEntry3DV == null)
				{
					var atom = DictAtom["3DV"];
					var sub = Host.Resolve(atom);
					if (sub != null)
					{
						// Numbers, names and strings are wrapped as a plain Element over the
						// unresolved atom. Any other resolved object is read as a D3DViewElement.
						if (sub is NumAtom) mEntry3DV = new Element(atom, Host);
						else if (sub is NameAtom) 
							mEntry3DV = new Element(atom, Host);
						else if (sub is StringAtom) mEntry3DV = new Element(atom, Host);
						else mEntry3DV = GetElement<D3DViewElement>("3DV", false);
					}
				}
				return mEntry3DV;
			}
			set
			{
				// The atom-kind tests come before the D3DViewElement test. Any value whose atom is
				// a number, name or string is stored through AutodetectFactory, whatever its
				// wrapper class.
				if (value != null && value.Atom is NumAtom) mEntry3DV = SetElement<Element>("3DV", false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is NameAtom) mEntry3DV = SetElement<Element>("3DV", false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom) mEntry3DV = SetElement<Element>("3DV", false, ElementFactories.AutodetectFactory, value);
				else if (value is D3DViewElement) mEntry3DV = SetElement<D3DViewElement>("3DV", false, value:value as D3DViewElement);
				else if (value != null) mEntry3DV = SetElement<Element>("3DV", false, ElementFactories.AutodetectFactory, value);					
				else mEntry3DV = SetElement<Element>("3DV", false, factory:null, value:null);
			}
		}
		public  D3DActivationElement Entry3DA
		{
			get
			{				
				// Caches only a non-null result, so an absent 3DA is looked up again on each get.
				if (mEntry3DA == null) mEntry3DA = GetElement<D3DActivationElement>("3DA", false);
				return mEntry3DA;
			}
			set	{mEntry3DA = SetElement<D3DActivationElement>("3DA", false, value:value);}
		}
		public  bool? Entry3DI
		{
			// Not cached: each get and set goes straight to the dictionary.
			get {return GetBool("3DI");}
			set	{SetBool("3DI", value);}
		}
		public  RectangleElement Entry3DB
		{
			get
			{				
				if (mEntry3DB == null) mEntry3DB = GetElement<RectangleElement>("3DB", false);
				return mEntry3DB;
			}
			set	{mEntry3DB = SetElement<RectangleElement>("3DB", false, value:value);}
		}
		public  D3DUnitsElement Entry3DU
		{
			get
			{				
				if (mEntry3DU == null) mEntry3DU = GetElement<D3DUnitsElement>("3DU", false);
				return mEntry3DU;
			}
			set	{mEntry3DU = SetElement<D3DUnitsElement>("3DU", false, value:value);}
		}
		public  Element EntryGEO
		{
			get
			{				
				if (mEntryGEO == null) mEntryGEO = GetElement<Element>("GEO", false);
				return mEntryGEO;
			}
			set	{mEntryGEO = SetElement<Element>("GEO", false, value:value);}
		}

		#endregion
		#region cache

		override public void ClearCache()
		{
			base.ClearCache();
			// Without this, the getters would keep returning wrappers built from the earlier
			// contents of the dictionary.
			mEntry3DD = null;
			mEntry3DV = null;
			mEntry3DA = null;
			mEntry3DB = null;
			mEntry3DU = null;
			mEntryGEO = null;
		}

		#endregion
		#endregion
	}
}
