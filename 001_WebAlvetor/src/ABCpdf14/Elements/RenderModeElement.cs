using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Represents a render mode dictionary.
	/// </summary>
	public class RenderModeElement : Element
	{
		#region contructors
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderModeElement"/> class.
		/// </summary>
		public RenderModeElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderModeElement"/> class.
		/// </summary>
		/// <param name="atom">The underlying atom.</param>
		/// <param name="host">The host.</param>
		/// <exception cref="ArgumentException">Unable to create object using specified objifnormation.</exception>
		public RenderModeElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) { throw new ArgumentException(am._("VW5hYmxlIHRvIGNyZWF0ZSBvYmplY3QgdXNpbmcgc3BlY2lmaWVkIG9iamVjdCBpbmZvcm1hdGlvbi4=")); }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderModeElement"/> class.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <exception cref="ArgumentException">Unable to create object using specified objifnormation.</exception>
		public RenderModeElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) { throw new ArgumentException(am._("VW5hYmxlIHRvIGNyZWF0ZSBvYmplY3QgdXNpbmcgc3BlY2lmaWVkIG9iamVjdCBpbmZvcm1hdGlvbi4=")); }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderModeElement"/> class.
		/// </summary>
		/// <param name="relation">The relationship with respect to the object to which this shall belong.</param>
		/// <param name="options">The options.</param>
		public RenderModeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) { Indirect = true; }
			if (options == CreationOptions.Direct) { Indirect = false; }
			Create(relation.Host);
		}
		#endregion

		#region helpers
		/// <summary>
		/// Assigns element to specified atom.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		/// <returns><c>true</c> if atom type matches element, otherwise <c>false</c>.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>A clone.</returns>
		public override object Clone()
		{
			return Clone(this,Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype is the only entry this dictionary adds to those required by the base class.
			entries.AddRange(new[] { "Subtype" });
		}

		/// <summary>
		/// Gets the minimum version of PDF for which this entry is allowed.
		/// </summary>
		/// <param name="entry">The entry.</param>
		/// <returns>The version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion retval = base.GetEntryVersion(entry);
			if (retval != 0) { return retval; }
			switch (entry)
			{
				case "Type": return PDFVersion.PDF10;
				case "Subtype": return PDFVersion.PDF10;
				case "AC": return PDFVersion.PDF10;
				case "FC": return PDFVersion.PDF10;
				case "O": return PDFVersion.PDF10;
				case "CV": return PDFVersion.PDF10;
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
				validation.Start("Type");
				{
					var sCheck = EntryType;
					// Type is optional: a missing value passes and only a value other than
					// Rendition is reported.
					if (sCheck != "Rendition" && sCheck != null) { validation.ReportIncorrectEntryValue(sCheck); }
				}
				validation.Start("Subtype");
				{
					var sCheck = EntrySubtype;
					if (sCheck == null) { validation.ReportMissingRequiredEntry(); }
					if (sCheck != null)
					{
						// Subtype must match one of these names exactly, including case; any other
						// value is reported as incorrect.
						switch (sCheck)
						{
							case "Font_File_SML":
							case "Sharewave/Hwsl":
							case "Text/x-sgml":
							case "Bookmarks":
							case "SVG_1.1:_FullSet":
							case "Hyperlinked_SML":
							case "Index":
							case "Streaming":
							case "CACHE":
							case "Text/x-sgml-unoptimized":
							case "Link-target_Possibilities_SML":
							case "Link-target_Inhibition_Possibilities_SML":
							case "Hyperlinks_SML":
							case "Streaming_SML":
							case "Text_XHTML_SML_Basic":
								break;
							default:
								{
									validation.ReportIncorrectEntryValue(sCheck);
									break;
								}
						}
					}
				}
				validation.Start("AC");
				var arCheck = EntryAC;
				if (arCheck != null)
				{
				    try
				    {
				        // The EntryAC getter has just filled mEntryAC, so setting the context here
				        // does not see null.
				        mEntryAC.ValidationContext=ValidationContext;
					    int nSize = arCheck.Count;
					    for (int n = 0; n < nSize; n++)
					    {
						    var oE = arCheck[n];
						    if (oE != null) { oE.Validate(validation); }
					    }
				    }
				    finally
				    {
				        mEntryAC.ValidationContext=null;
				    }
				    
				}
				validation.Start("FC");
				var oCheck = EntryFC;
				// A name value for FC is accepted only when it is CSS2.
				if (oCheck != null && oCheck.Atom is NameAtom)
				{
					var sCheck = ((NameAtom) oCheck.Atom).Text;
					if (sCheck != "CSS2" && sCheck != null) { validation.ReportIncorrectEntryValue(sCheck); }
				}
				// An array value is found by its generic type, and each of its non-null items is
				// then validated.
				if (oCheck != null && oCheck.GetType().IsGenericType && oCheck.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
				{
					var oTest = (System.Collections.Generic.IList<Element>) oCheck;
					if (oTest != null)
					{
						int nSize = oTest.Count;
						for (int n = 0; n < nSize; n++)
						{
							var oE= oTest[n];
							if (oE != null) { oE.Validate(validation); }
						}
					}
				}
				validation.Start("O");
				// O and CV are read only so that a bad value throws and is reported through the
				// catch below; their ranges are not checked.
				var rCheck = EntryO;
				validation.Start("CV");
				var rCheck3 = EntryCV;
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
		/// Gets or sets the Type entry.
		/// </summary>
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		/// <summary>
		/// Gets or sets the Subtype entry.
		/// </summary>
		public string EntrySubtype
		{
			get { return GetName("Subtype"); }
			set { SetName("Subtype", value); }
		}

		/// <summary>
		/// Gets or sets the AC entry.
		/// </summary>
		public ArrayElement<Element> EntryAC
		{
		    get
		    {
		        if (mEntryAC == null)
		        {
		            mEntryAC = GetArrayElement<Element>("AC", false, false, false, ElementFactories.AutodetectFactory);
                }
		        return mEntryAC;
		    }
		    set { mEntryAC = SetArrayElement("AC", false, false, false, ElementFactories.AutodetectFactory, value); }
		}

		/// <summary>
		/// Gets or sets the FC entry.
		/// </summary>
		public Element EntryFC
		{
			get
			{
			    if (mEntryFC == null)
			    {
			        var oAtom = DictAtom["FC"];
			        var oResolve = Host.Resolve(oAtom);
			        if (oResolve != null)
			        {
			            // Only a name or an array is read; any other type of value leaves the
			            // field null, so the getter returns null as if FC were absent.
			            if (oResolve is NameAtom) { mEntryFC = new Element(oAtom, Host); }
			            else if (oResolve is ArrayAtom){mEntryFC = GetArrayElement<Element>("FC", false, false, false, ElementFactories.AutodetectFactory);}
                    }
			    }
			    return mEntryFC;
			}
			set
			{
				if (value != null && value.Atom is NameAtom) { mEntryFC = SetElement("FC", false, ElementFactories.AutodetectFactory, value); return; }
				// Any non-null value that is not a name is stored as an array; the as cast gives
				// null for other element types.
				if (value != null) { mEntryFC = SetArrayElement("FC", false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>); return; }
				mEntryFC = SetElement<Element>("FC", false, null, null);
			}
		}

		/// <summary>
		/// Gets or sets the O entry.
		/// </summary>
		public double? EntryO
		{
			get { return GetReal("O"); }
			set { SetReal("O", value); }
		}

		/// <summary>
		/// Gets or sets the CV entry.
		/// </summary>
		public double? EntryCV
		{
			get { return GetReal("CV"); }
			set { SetReal("CV", value); }
		}

		#endregion

		#region variables
		/// <summary>
		/// Value of the AC entry.
		/// </summary>
		protected ArrayElement<Element> mEntryAC;
		/// <summary>
		/// Value of the FC entry.
		/// </summary>
		protected Element mEntryFC;
		#endregion
		/// <summary>
		/// Clears the references to any 'child' elements from the cache.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryAC = null;
			mEntryFC = null;
		}
	}
}
