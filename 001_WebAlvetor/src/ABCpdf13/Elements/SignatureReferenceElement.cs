using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Dictionary containing information about where to reference data that is to be signed
	/// </summary>
	/// <remarks>
	/// <para>Use
	/// <see cref="Validate"/>
	/// and analysis of
	/// <see cref="Doc.Markup"/><c>.ValidateList.</c>
	/// <see cref="Report.Messages"/> to observe validation reports.</para>
	/// </remarks>

	public class SignatureReferenceElement : Element
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element	mEntryTransformParams;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element	mEntryData;
		
		/// <summary>Constructs a SignatureReferenceElement.</summary>
		
		public SignatureReferenceElement()
		{
		}

		/// <summary>Constructors a SignatureReferenceElement from an Atom.</summary>
		/// <param name="atom">Atom containing the  dictionary.</param>
		/// <param name="host">IndirectObject that owns the provided atom.</param>
		/// <exception cref="ArgumentException">If the provided atom is not an Dictionary.</exception>
		
		public SignatureReferenceElement(Atom atom, IndirectObject host) : this()
		{
			if(!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>Constructors a SignatureReferenceElement from an IndirectObject.</summary>
		/// <param name="obj">Indirect object containing the  dictionary.</param>
		/// <exception cref="ArgumentException">If the provided atom is not an Dictionary.</exception>
		
		public SignatureReferenceElement(IndirectObject obj): this()
		{
			if(!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>Creates a SignatureReferenceElement associated with a Doc object.</summary>
		/// <remarks>
		/// <para>See
		/// <see cref="SignatureFieldLockElement.SignatureFieldLockElement(Element, CreationOptions)">SignatureFieldLockElement(Element, CreationOptions)</see>.</para>
		/// </remarks>
		/// <param name="relation">Element or doc to associate this new element with.</param>
		/// <param name="options">Configures the new element.</param>

		public SignatureReferenceElement(Element relation, CreationOptions options= CreationOptions.Default) : this()
		{
			if(options == CreationOptions.Indirect) Indirect= true;
			if(options == CreationOptions.Direct) Indirect= false;
			Create(relation.Host);
		}

		/// <summary>Fills this element.</summary>
		/// <param name="atom">Atom containing the  dictionary.</param>
		/// <param name="host">IndirectObject that owns the provided atom.</param>
		/// <returns>Success.</returns>
		
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>Clones this element.</summary>
		/// <returns>A new clone.</returns>
		
		public override object Clone()
		{
			return Element.Clone<SignatureReferenceElement>(this, Indirect);
		}

		/// <summary>Finds all entries that are required for validation. Basically, what's missing.</summary>
		/// <remarks>EntryType is not required.</remarks>
		/// <param name="entries">List of strings to accept required entries.</param>
		
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[] { "TransformMethod", "Data" });
		}

		/// <summary>Determines what PDF Version any given entry was introduced in.</summary>
		/// <param name="entry">Name of entry.</param>
		/// <returns>PDF version of entry.</returns>
		
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v= base.GetEntryVersion(entry);
			if(v != PDFVersion.Unknown) return v;

			switch(entry)
			{
				case "Type": return PDFVersion.PDF10;
				case "TransformMethod":
					{
						v= PDFVersion.PDF10;
						if(EntryTransformMethod == "UR") v|= PDFVersion.PDF20Deprecated;
					} return v;
				case "TransformParams": return PDFVersion.PDF10;
				case "Data": return PDFVersion.PDF10;
				case "DigestMethod":
					{
						v= PDFVersion.PDF15;
						switch(EntryDigestMethod)
						{
							case null: v|= PDFVersion.PDF20Deprecated; break;
							case "MD5": v|= PDFVersion.PDF20Deprecated; break;
							case "SHA1": v|= PDFVersion.PDF20Deprecated; break;
							case "SHA256": v= PDFVersion.PDF20; break;
							case "SHA384": v= PDFVersion.PDF20; break;
							case "SHA512": v= PDFVersion.PDF20; break;
							case "RIPEMD160": v= PDFVersion.PDF20; break;
						}
					} return v;
			}

			return v;
		}

		/// <summary>Determines the internal consistancy of this element.</summary>
		/// <param name="validation">Centralized report manager.</param>
		
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext= validation;

				{//Type
				validation.Start("Type");
				String v= EntryType;
				if(v != "SigRef" && v != null) validation.ReportIncorrectEntryValue(v);
				}//Type

				{//TransformMethod
				validation.Start("TransformMethod");
				String v= EntryTransformMethod;
				if(v == null) validation.ReportMissingRequiredEntry();
				if(v != "DocMDP" && v != "UR" && v != "FieldMDP" && v != null) validation.ReportIncorrectEntryValue(v);
				}//TransformMethod

				{//TransformParams
				validation.Start("TransformParams");
				Element v= EntryTransformParams;
				if(v != null) v.Validate(validation);
				}//TransformParams

				{//Data
				validation.Start("Data");
				Element v= EntryData;
				if(v != null && ValidationContext != null) ValidationContext.Seen(v.Ref);
				}//Data

				{//DigestMethod
				validation.Start("DigestMethod");
				String v= EntryDigestMethod;
				if(v != "MD5" && v != "SHA1" && v != "SHA256" && v != "SHA384" && v != "SHA512" && v != "RIPEMD160" && v != null) validation.ReportIncorrectEntryValue(v);
				}//DigestMethod
			}
			catch(Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext= null;
				validation.Finish(this);
			}
		}

		/// <summary>Property exposing the Type entry.</summary>
		
		public String EntryType
		{
			get{return GetName("Type");}
			set{SetName("Type", value);}
		}

		/// <summary>Property exposing the TransformMethod entry.</summary>
		
		public String EntryTransformMethod
		{
			get{return GetName("TransformMethod");}
			set{SetName("TransformMethod", value);}
		}

		/// <summary>Property exposing the TransformParams entry.</summary>
		
		public Element EntryTransformParams
		{
			get
			{
				if(mEntryTransformParams == null) mEntryTransformParams= GetElement<Element>("TransformParams", false, delegate(Atom a, IndirectObject b, object c)
				{if(b.Resolve(a) is DictAtom) switch(EntryTransformMethod)
				{
					case "DocMDP": return new DocMDPTransformParametersElement(a, b);
					case "UR":	case "UR3": return new UrTransformParametersElement(a, b);
					case "FieldMDP": return new FieldMDPTransformParametersElement(a, b);
				} return new TransformParametersElement(a, b);});
				return mEntryTransformParams;
			}
			set{mEntryTransformParams= SetElement<Element>("TransformParams", false, null, value);}
		}

		/// <summary>Property exposing the Data entry.</summary>
		
		public Element EntryData
		{
			get
			{
				if(mEntryData == null) mEntryData= GetElement<Element>("Data", false);
				return mEntryData;
			}
			set{mEntryData= SetElement<Element>("Data", false, null, value);}
		}

		/// <summary>Property exposing the DigestMethod entry.</summary>
		
		public String EntryDigestMethod
		{
			get{return GetName("DigestMethod");}
			set{SetName("DigestMethod", value);}
		}

		/// <summary>Clears the entire structure tree of cached.</summary>
		
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryTransformParams= null;
			mEntryData= null;
		}
	}
}
