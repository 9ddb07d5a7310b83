/*
 * Wraps the external data dictionary of 3D markup. Its Subtype is Markup3D, its 3DA is either a
 * string or a 3D annotation, and it also holds a 3DV view and an MD5 string. 3DA and 3DV use the
 * same lazy caching as the other element wrappers. MD5 is read from and written to the dictionary
 * on each access. Validate reports a missing 3DA or 3DV itself, as well as a wrong Subtype.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class D3DAnnotationExternalDataElement	: ExternalDataElement
	{
		#region protected

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element        mEntry3DA;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected D3DViewElement         mEntry3DV;

		#endregion

		#region public

		/// <summary>
		/// Unlike D3DAnnotationElement, this constructor leaves Indirect at the base class's
		/// default.
		/// </summary>
		public D3DAnnotationExternalDataElement()
			:	base()
		{
		}

		public D3DAnnotationExternalDataElement(Atom atom, IndirectObject host)
			:	this()
		{
			if (!Assign(atom, host)) throw new ArgumentException("Incompatible Atom.");
		}

		public D3DAnnotationExternalDataElement(IndirectObject obj)
			:	this()
		{
			if (!Assign(obj)) throw new ArgumentException("Incompatible IndirectObject.");
		}

		public D3DAnnotationExternalDataElement(Element relation, CreationOptions options = CreationOptions.Default)
			:	this()
		{			
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}		

		override public object Clone()
		{
			return D3DAnnotationExternalDataElement.Clone<D3DAnnotationExternalDataElement>(this, Indirect);
		}

		#region schema

		override internal void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// All three added entries are required. Validate reports a missing 3DA or 3DV
			// directly, and Subtype through its null check.
			entries.AddRange(new string[]{"Subtype", "3DA", "3DV"});
		}

		override public PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			// The base class's version takes precedence. Only keys it reports as Unknown reach the
			// switch below.
			if (version != PDFVersion.Unknown) return version;
			switch (entry)
			{
				case "Subtype": version = PDFVersion.PDF10; break;
				case "3DA": version = PDFVersion.PDF10; break;
				case "3DV": version = PDFVersion.PDF10; break;
				case "MD5": version = PDFVersion.PDF10; break;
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

				validation.Start("Subtype");
				{
					var value = EntrySubtype;
					if (value == null) validation.ReportMissingRequiredEntry();
					// Only the name Markup3D is accepted, and a null Subtype is reported as
					// missing rather than incorrect.
					if (value != "Markup3D" && value != null) validation.ReportIncorrectEntryValue(value);
				}

				validation.Start("3DA");
				{
					var element = Entry3DA;
					// A null here also skips the Validate call below, so only the missing entry is
					// reported.
					if (element == null) validation.ReportMissingRequiredEntry();
					if (element != null && element.Atom is StringAtom) {var value = ((StringAtom)element.Atom).Text;}
					if (element != null) element.Validate(validation);
				}

				validation.Start("3DV");
				{
					var element = Entry3DV;
					// A missing 3DV is reported directly, as a missing 3DA is above.
					if (element == null) validation.ReportMissingRequiredEntry();
					if (element != null) element.Validate(validation);
				}

				validation.Start("MD5");
				{
					var value = EntryMD5;				
				}
			}
			catch (Exception ex)
			{
				// Any exception stops the remaining entry checks and is reported against this
				// element instead of escaping.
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

		public  Element Entry3DA
		{
			get
			{				
				if (mEntry3DA == null)
				{
					var atom = DictAtom["3DA"];
					var sub = Host.Resolve(atom);
					if (sub != null)
					{
						// A string is wrapped as a plain Element over the unresolved atom. Any
						// other resolved object becomes a D3DAnnotationElement.
						if (sub is StringAtom) mEntry3DA = new Element(atom, Host);
						else mEntry3DA = GetElement<D3DAnnotationElement>("3DA", false);
					}
				}
				return mEntry3DA;
			}
			set
			{
				// The string-atom test comes first, so a string value is stored through
				// AutodetectFactory before the D3DAnnotationElement test is reached.
				if (value != null && value.Atom is StringAtom) mEntry3DA = SetElement<Element>("3DA", false, ElementFactories.AutodetectFactory, value);
				else if (value is D3DAnnotationElement) mEntry3DA = SetElement<D3DAnnotationElement>("3DA", false, value:value as D3DAnnotationElement);
				else if (value != null) mEntry3DA = SetElement<Element>("3DA", false, ElementFactories.AutodetectFactory, value);					
				else mEntry3DA = SetElement<Element>("3DA", false, factory:null, value:null);
			}
		}
		public  D3DViewElement Entry3DV
		{
			get
			{				
				// Only a non-null result is cached, so an absent 3DV is looked up again on each
				// get.
				if (mEntry3DV == null) mEntry3DV = GetElement<D3DViewElement>("3DV", false);
				return mEntry3DV;
			}
			set	{mEntry3DV = SetElement<D3DViewElement>("3DV", false, value:value);}
		}
		public  string EntryMD5
		{
			// Not cached: each access reads or writes the dictionary directly.
			get {return GetString("MD5");}
			set	{SetString("MD5", value);}
		}

		#endregion
		#region cache

		override public void ClearCache()
		{
			base.ClearCache();
			// Clears both cache fields so the next get rereads the dictionary.
			mEntry3DA = null;
			mEntry3DV = null;
		}

		#endregion
		#endregion
	}
}
