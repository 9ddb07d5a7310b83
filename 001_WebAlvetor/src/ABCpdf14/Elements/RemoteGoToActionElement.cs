using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Represents a remote go-to action dictionary.
	/// </summary>
	/// <seealso cref="WebAlvetor.ABCpdf14.Elements.ActionElement" />
	public class RemoteGoToActionElement : ActionElement
	{
		#region contructors
		/// <summary>
		/// Initializes a new instance of the <see cref="RemoteGoToActionElement"/> class.
		/// </summary>
		public RemoteGoToActionElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RemoteGoToActionElement"/> class.
		/// </summary>
		/// <param name="atom">The underlying atom.</param>
		/// <param name="host">The host.</param>
		/// <exception cref="ArgumentException">Unable to create object using specified objifnormation.</exception>
		public RemoteGoToActionElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) { throw new ArgumentException(am._("VW5hYmxlIHRvIGNyZWF0ZSBvYmplY3QgdXNpbmcgc3BlY2lmaWVkIG9iamVjdCBpbmZvcm1hdGlvbi4=")); }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RemoteGoToActionElement"/> class.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <exception cref="ArgumentException">Unable to create object using specified objifnormation.</exception>
		public RemoteGoToActionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) { throw new ArgumentException(am._("VW5hYmxlIHRvIGNyZWF0ZSBvYmplY3QgdXNpbmcgc3BlY2lmaWVkIG9iamVjdCBpbmZvcm1hdGlvbi4=")); }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RemoteGoToActionElement"/> class.
		/// </summary>
		/// <param name="relation">The relationship with respect to the object to which this shall belong.</param>
		/// <param name="options">The options.</param>
		public RemoteGoToActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) { Indirect = true; }
			if (options == CreationOptions.Direct) { Indirect = false; }
			Create(relation.Host);
		}
		#endregion

		#region helpers
		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>A clone.</returns>
		public override object Clone()
		{
			return Clone(this,Indirect);
		}
		/// <summary>
		/// The action dictionary must carry S, F and D in addition to the entries the base class
		/// requires.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] { "S", "F", "D" });
		}

		/// <summary>
		/// Gets the minimum version of PDF for which this entry is allowed.
		/// </summary>
		/// <param name="entry">The entry.</param>
		/// <returns>The version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion retval = base.GetEntryVersion(entry);
			// A nonzero version from ActionElement takes precedence over the values below.
			if (retval != 0) { return retval; }
			switch (entry)
			{
				case "S": return PDFVersion.PDF10;
				case "F": return PDFVersion.PDF10;
				case "D": return PDFVersion.PDF10;
				case "NewWindow": return PDFVersion.PDF12;
				case "SD": return PDFVersion.PDF20;
			}
			return retval;
		}

		/// <summary>
		/// Validates the specified validation object.
		/// </summary>
		/// <param name="validation">The validation.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) { return; }
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("S");
				{
					var sCheck = EntryS;
					if (sCheck == null) { validation.ReportMissingRequiredEntry(); }
					// A missing S is reported once as missing; only a present value other than
					// GoToR counts as incorrect.
					if (sCheck != "GoToR" && sCheck != null) { validation.ReportIncorrectEntryValue(sCheck); }
				}
				validation.Start("F");
				{
					var dCheck = EntryF;
					if (dCheck == null) { validation.ReportMissingRequiredEntry(); }
					dCheck?.Validate(validation);
				}
				validation.Start("D");
				var oCheck = EntryD;
				if (oCheck == null) { validation.ReportMissingRequiredEntry(); }
				// The D value is read as name or string text but not checked; only the Validate
				// call below reports on it.
				if (oCheck != null && oCheck.Atom is NameAtom) { var sCheck3 = ((NameAtom) oCheck.Atom).Text; }
				if (oCheck != null && oCheck.Atom is StringAtom) { var sCheck3 = ((StringAtom)oCheck.Atom).Text; }
				oCheck?.Validate(validation);
				validation.Start("NewWindow");
				// NewWindow and SD are optional, so a missing value is not reported.
				var bCheck = EntryNewWindow;
				validation.Start("SD");
				var dCheck3 = EntrySD;
				dCheck3?.Validate(validation);
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region entry accessors
		/// <summary>
		/// Gets or sets the F entry.
		/// </summary>
		public FileSpecificationElement EntryF
		{
		    get
		    {
		        if (mEntryF == null)
		        {
		            mEntryF = GetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory);
		        }
		        return mEntryF;
		    }
		    set { mEntryF = SetElement("F", false, ElementFactories.FileSpecificationFactory, value); }
		}

		/// <summary>
		/// Gets or sets the D entry.
		/// </summary>
		public Element EntryD
		{
			get
			{
			    if (mEntryD == null)
			    {
			        var oAtom = DictAtom["D"];
			        // Both an indirect reference and a direct value are resolved, so the type test
			        // sees the actual object.
			        var oResolve = Host.Resolve(oAtom);
			        if (oResolve != null)
			        {
			            // A named or string destination is wrapped as a plain Element over the
			            // original atom, which keeps any indirect reference; any other value is
			            // read as a DestinationElement. When D is absent, the field stays null and
			            // is looked up again on the next read.
			            if (oResolve is NameAtom) { mEntryD = new Element(oAtom, Host); }
			            else if (oResolve is StringAtom){mEntryD = new Element(oAtom, Host);}
			            else { mEntryD = GetElement<DestinationElement>("D", false, ElementFactories.AutodetectFactory); }
			        }
			    }
			    return mEntryD;
			}
			set
			{
				// Names and strings are stored as they are; any other non-null element is stored
				// as given, and null removes the entry.
				if (value != null && value.Atom is NameAtom) { mEntryD = SetElement("D", false, ElementFactories.AutodetectFactory, value); return; }
				if (value != null && value.Atom is StringAtom) { mEntryD = SetElement("D", false, ElementFactories.AutodetectFactory, value); return; }
				if (value is DestinationElement) { mEntryD = SetElement("D", false, ElementFactories.AutodetectFactory, value as DestinationElement); return; }
				if (value != null) { mEntryD = SetElement("D", false, ElementFactories.AutodetectFactory, value); return; }
				mEntryD = SetElement<Element>("D", false, null, null);
			}
		}

		/// <summary>
		/// Gets or sets the NewWindow entry.
		/// </summary>
		public bool? EntryNewWindow
		{
			get { return GetBool("NewWindow"); }
			set { SetBool("NewWindow", value); }
		}

		/// <summary>
		/// Gets or sets the SD entry.
		/// </summary>
		public DestinationElement EntrySD
		{
		    get
		    {
		        if (mEntrySD == null)
		        {
		            mEntrySD = GetElement<DestinationElement>("SD", false, null);
		        }
		        return mEntrySD;
		    }
		    set { mEntrySD = SetElement("SD", false, null, value); }
		}

		#endregion

		#region variables
		/// <summary>
		/// Value of the F entry.
		/// </summary>
		protected FileSpecificationElement mEntryF;
		/// <summary>
		/// Value of the D entry.
		/// </summary>
		protected Element mEntryD;
		/// <summary>
		/// Value of the SD entry.
		/// </summary>
		protected DestinationElement mEntrySD;
		#endregion
		/// <summary>
		/// Clears the references to any 'child' elements from the cache.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
			mEntryD = null;
			mEntrySD = null;
		}
	}
}
