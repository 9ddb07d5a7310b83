/*
 * Wraps a font stream object. The element defaults to indirect, Create builds a new StreamObject
 * in the host's soup, and Assign accepts only stream objects. Three nullable numbers and a subtype
 * name are read straight from the dictionary with no caching, and the four keys behind them are
 * added to the required entries. Version lookup and Validate consult the stream element before
 * this type's own keys. Validate also checks the subtype against three fixed names and requires a
 * present metadata stream to be referenced indirectly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using am=WebAlvetor.ABCpdf11.Operations.Generic;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf11.Elements
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Not useful here")]
	public class EmbeddedFontStreamElement: Element
	{
		#region self

		public EmbeddedFontStreamElement()
		{
			// Indirect by default. A later CreationOptions.Direct in the relation constructor can
			// still override this.
			Indirect = true;
		}

		public EmbeddedFontStreamElement(Atom atom, IndirectObject host): this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public EmbeddedFontStreamElement(IndirectObject obj): this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		public EmbeddedFontStreamElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		protected override void Create(IndirectObject host)
		{
			// Creates a new StreamObject in host.Soup and assigns it, ignoring Assign's result, so
			// the element always starts out as a stream.
			Assign(new StreamObject(host.Soup));
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Objects that are not streams are rejected, so the atom and object constructors throw
			// on them.
			return base.Assign(atom, host) && Object is StreamObject;
		}

		public override object Clone()
		{
			return Clone<EmbeddedFontStreamElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Adds the four keys read by EntryLength1, EntryLength2, EntryLength3 and EntrySubtype
			// after the base's required entries.
			entries.AddRange(new string[] {am.bkj(1513010733), am.bkj(1513010751), am.bkj(1513010697), am.bkj(1512964490)});//elementEntries.Length1, elementEntries.Length2, elementEntries.Length3, elementEntries.Subtype
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != 0) return ver;

			// The stream element's answer is tried between the base and the local table. Local
			// keys are matched only when both return zero.
			StreamElement obj = this.StreamElement;
			if (obj != null)
			{
				ver = obj.GetEntryVersion(entry);
				if (ver != 0) return ver;
			}
			if (entry == am.bkj(1513010733))//elementEntries.Length1
				ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513010751))//elementEntries.Length2
				ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513010697))//elementEntries.Length3
				ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1512964490))//elementEntries.Subtype
				ver = PDFVersion.PDF12;
			else if (entry == am.bkj(1512990833))//elementEntries.Metadata
				ver = PDFVersion.PDF14;
			return ver;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				// The stream part is validated before any local key. Its absence is reported as a
				// missing required entry.
				Element oHost = this.StreamElement;
				if (oHost != null)
				{
					oHost.Validate(validation);
				}
				if (oHost == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(am.bkj(1513010733));
				int? oEntryLength1 = EntryLength1;
				validation.Start(am.bkj(1513010751));
				int? oEntryLength2 = EntryLength2;
				validation.Start(am.bkj(1513010697));
				int? oEntryLength3 = EntryLength3;
				validation.Start(am.bkj(1512964490));
				string oEntrySubtype = EntrySubtype;
				// A null subtype passes. A value is reported only when it differs from all three
				// accepted names.
				if (!(oEntrySubtype == am.bkj(1512964423)) && !(oEntrySubtype == am.bkj(1512964432)) && !(oEntrySubtype == am.bkj(1513010715)) && oEntrySubtype != null)//elementEntries.Subtype0, elementEntries.Subtype1, elementEntries.Subtype2
					validation.ReportIncorrectEntryValue(oEntrySubtype);
				validation.Start(am.bkj(1512990833));
				MetadataStreamElement oEntryMetadata = EntryMetadata;
				if (oEntryMetadata != null)
				{
					// A metadata stream without a Ref is reported as not indirect, but it is still
					// validated afterwards.
					if (oEntryMetadata.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					oEntryMetadata.Validate(validation);
				}
			}
			catch (Exception e)
			{
				// An exception from any getter ends the walk and is reported against this element.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public StreamElement StreamElement
		{
			get
			{
				// Not cached: each read calls GetStreamElement again.
				return GetStreamElement();
			}
		}

		public int? EntryLength1
		{
			get
			{
				return GetNum(am.bkj(1513010733));//elementEntries.Length1
			}
			set
			{
				SetNum(am.bkj(1513010733), value);//elementEntries.Length1
			}
		}

		public int? EntryLength2
		{
			get
			{
				return GetNum(am.bkj(1513010751));//elementEntries.Length2
			}
			set
			{
				SetNum(am.bkj(1513010751), value);//elementEntries.Length2
			}
		}

		public int? EntryLength3
		{
			get
			{
				return GetNum(am.bkj(1513010697));//elementEntries.Length3
			}
			set
			{
				SetNum(am.bkj(1513010697), value);//elementEntries.Length3
			}
		}

		public string EntrySubtype
		{
			get
			{
				return GetName(am.bkj(1512964490));//elementEntries.Subtype
			}
			set
			{
				SetName(am.bkj(1512964490), value);//elementEntries.Subtype
			}
		}

		public override void ClearCache()
		{
			// No field caches anything here, so the base reset is all that is needed.
			base.ClearCache();
		}
		#endregion self
	}

}
