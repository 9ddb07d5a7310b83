/** @file
		Implements the D3DReferenceElement element type.
*/
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
	/** @ingroup Elements
	<summary>
	A D3D reference element.
	</summary>
	*/	
	public class D3DReferenceElement : Element
	{
		/** @hideconstructors */

		#region Constructors

		public D3DReferenceElement()
		{
		}
		
		/**
			<untranslated>Creates a new instance of <see cref="D3DReferenceElement"/> from an existing atom.</untranslated>
		*/
		public D3DReferenceElement(Atom atom,IndirectObject host)
			: this()
		{
			// Throws when the atom cannot be bound; with the Assign override below this also
			// covers atoms that are not dictionaries.
			if (!Assign(atom,host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		/**
			<untranslated>Creates a new instance of <see cref="D3DReferenceElement"/> with a supplied indirect object as its pixie.</untranslated>
		*/
		public D3DReferenceElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/**
			<untranslated>Creates a new <see cref="D3DReferenceElement"/> compatible with the supplied element.</untranslated>
		*/
		public D3DReferenceElement(Element relation,CreationOptions options=CreationOptions.Default)
			: this()
		{
			// Only the explicit options change Indirect; Default keeps the base class's choice.
			if (options==CreationOptions.Indirect)
				Indirect=true;
			if (options==CreationOptions.Direct)
				Indirect=false;
			Create(relation.Host);
		}

		#endregion

		#region Overrides

		/**
			<untranslated>See <see cref="Element.Assign"/>.</untranslated>
		*/
		public override bool Assign(Atom atom,IndirectObject host)
		{
			// Accepts only dictionary atoms. A stream or array atom that the base would bind is
			// rejected, so the accessors can assume a dictionary.
			return base.Assign(atom,host) && Atom is DictAtom;
		}

		/**
			<untranslated>Returns a copy of the element. See <see cref="Element.Clone"/></untranslated>
		*/
		public override object Clone()
		{
			return Element.Clone(this,Indirect);
		}

		#endregion

		#region Meta
		
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only the 3D stream entry is required; Type is optional.
			entries.AddRange(new string[] { am.bkj(1512998666) });
		}

		/**
			Reports the first version of the PDF specification that the entry is used in
			or PDFVersion.Unknown if it is an unknown entry.
		*/
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version=base.GetEntryVersion(entry);
			if (version!=PDFVersion.Unknown)
				return version;
			// Both known entries date from PDF 1.0; any other name stays Unknown.
			if (entry==am.bkj(1512978064))
				version=PDFVersion.PDF10;
			else if (entry==am.bkj(1512998666))
				version=PDFVersion.PDF10;
			return version;
		}

		#endregion

		#region Core

		/**
			See <see cref="Element.Validate"/>.
		*/
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext=validation;

				validation.Start(am.bkj(1512978064));
				String s=EntryType;
				// An absent Type is allowed; only a different value is reported.
				if (s!=am.bkj(1512998259) && s!=null)
					validation.ReportIncorrectEntryValue(s);

				validation.Start(am.bkj(1512998666));
				var p=Entry3DD;
				if (p==null)
					validation.ReportMissingRequiredEntry();
				if (p!=null)
				{
					// The 3D stream must be an indirect reference; a direct value is reported and
					// then validated anyway.
					if (p.Ref==null && ValidationContext!=null)
						ValidationContext.ReportNotIndirectObject();
					p.Validate(validation);
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this,e);
			}
			finally
			{
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		#endregion
		
		#region Entry Accessors

		/**
			Optional entry accessor

			<para>
			(Optional; PDF 1.0) The type of PDF object that this dictionary describes.
			</para>
		*/
		public string EntryType
		{
			get
			{
				return GetName(am.bkj(1512978064));
			}
			set
			{
				SetName(am.bkj(1512978064),value);
			}
		}


		/**
			Required entry accessor

			<para>
			(Required; PDF 1.0) The 3D stream.
			</para>
		*/
		public D3DStreamElement Entry3DD
		{
			get
			{
				if (mEntry3DD==null)
					mEntry3DD=GetElement<D3DStreamElement>(am.bkj(1512998666),true,null);
				return mEntry3DD;
			}
			set
			{
				mEntry3DD=SetElement(am.bkj(1512998666),true,null,value);
			}
		}


		#endregion
	
		#region Cache [private]
	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected D3DStreamElement mEntry3DD;
	
		/**
			See <see cref="Element.ClearCache"/>.
		*/
		public override void ClearCache()
		{
			base.ClearCache();
			// Drops the cached stream element so the next access re-reads the dictionary entry.
			mEntry3DD=null;
		}

		#endregion
	}
}
