using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Dictionary containing information about a document timestamp signature
	/// </summary>
	/// <remarks>
	/// <para>Use
	/// <see cref="Validate"/>
	/// and analysis of
	/// <see cref="Doc.Markup"/><c>.ValidateList.</c>
	/// <see cref="Report.Messages"/> to observe validation reports.</para>
	/// </remarks>

	public class SignatureFieldTimeStampElement : Element
	{
		
		/// <summary>Constructs a SignatureFieldTimeStampElement.</summary>
		
		public SignatureFieldTimeStampElement()
		{
		}

		/// <summary>Constructors a SignatureFieldTimeStampElement from an Atom.</summary>
		/// <param name="atom">Atom containing the  dictionary.</param>
		/// <param name="host">IndirectObject that owns the provided atom.</param>
		/// <exception cref="ArgumentException">If the provided atom is not an Dictionary.</exception>
		
		public SignatureFieldTimeStampElement(Atom atom, IndirectObject host) : this()
		{
			if(!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>Constructors a SignatureFieldTimeStampElement from an IndirectObject.</summary>
		/// <param name="obj">Indirect object containing the  dictionary.</param>
		/// <exception cref="ArgumentException">If the provided atom is not an Dictionary.</exception>
		
		public SignatureFieldTimeStampElement(IndirectObject obj): this()
		{
			if(!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>Creates a SignatureFieldTimeStampElement associated with a Doc object.</summary>
		/// <remarks>
		/// <para>See
		/// <see cref="SignatureFieldLockElement.SignatureFieldLockElement(Element, CreationOptions)">SignatureFieldLockElement(Element, CreationOptions)</see>.</para>
		/// </remarks>
		/// <param name="relation">Element or doc to associate this new element with.</param>
		/// <param name="options">Configures the new element.</param>

		public SignatureFieldTimeStampElement(Element relation, CreationOptions options= CreationOptions.Default) : this()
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
			return Element.Clone<SignatureFieldTimeStampElement>(this, Indirect);
		}

		/// <summary>Finds all entries that are required for validation. Basically, what's missing.</summary>
		/// <param name="entries">List of strings to accept required entries.</param>
		
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[] { "URL", "Ff" });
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
				case "URL": return PDFVersion.PDF10;
				case "Ff": return PDFVersion.PDF10;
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

				{//URL
				validation.Start("URL");
				String v= EntryURL;
				}//URL

				{//Ff
				validation.Start("Ff");
				Int32? v= EntryFf;
				}//Ff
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

		/// <summary>Property exposing the URL entry.</summary>
		
		public String EntryURL
		{
			get{return GetString("URL");}
			set{SetString("URL", value);}
		}

		/// <summary>Property exposing the Ff entry.</summary>
		
		public Int32? EntryFf
		{
			get{return GetNum("Ff");}
			set{SetNum("Ff", value);}
		}

		/// <summary>Clears the entire structure tree of cached.</summary>
		
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
