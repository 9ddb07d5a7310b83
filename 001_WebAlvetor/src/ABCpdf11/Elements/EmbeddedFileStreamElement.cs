/*
 * Wraps a stream object whose dictionary holds a type name, a subtype name, a nested parameter
 * element and an optional number. The stream part is reached through StreamElement. The element
 * defaults to indirect, Create always builds a new StreamObject in the host's soup, and Assign
 * accepts only stream objects. Version lookup and validation both consult the stream element
 * before this type's own keys. Only the parameter element is cached.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using am=WebAlvetor.ABCpdf11.Operations.Generic;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf11.Elements
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Not useful here")]
	public class EmbeddedFileStreamElement: Element
	{
		#region self

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFileParameterElement mEntryParams = null;

		public EmbeddedFileStreamElement()
		{
			// Indirect by default. The relation constructor runs after this one, so
			// CreationOptions.Direct can still switch the element to direct.
			Indirect = true;
		}

		public EmbeddedFileStreamElement(Atom atom, IndirectObject host): this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public EmbeddedFileStreamElement(IndirectObject obj): this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		public EmbeddedFileStreamElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		protected override void Create(IndirectObject host)
		{
			// Any existing atom is ignored: a fresh StreamObject is created in host.Soup and
			// assigned, which satisfies the StreamObject check in Assign. The Assign result is not
			// used.
			Assign(new StreamObject(host.Soup));
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only stream objects are accepted, so a plain dictionary makes the atom and object
			// constructors throw.
			return base.Assign(atom, host) && Object is StreamObject;
		}

		public override object Clone()
		{
			return Clone<EmbeddedFileStreamElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Adds the key read by EntryEncryptionRevision after the base's required entries.
			entries.AddRange(new string[] {am.bkj(1513010756)});//elementEntries.EncryptionRevision
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != 0) return ver;

			// Lookup order is base, then the stream element, then this type's table. A key the
			// stream element knows is answered there and never reaches the local checks below.
			StreamElement obj = this.StreamElement;
			if (obj != null)
			{
				ver = obj.GetEntryVersion(entry);
				if (ver != 0) return ver;
			}
			if (entry == am.bkj(1512978064))//elementEntries.Type
				ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1512964490))//elementEntries.Subtype
				ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513011805))//elementEntries.Params
				ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513010756))//elementEntries.EncryptionRevision
				ver = PDFVersion.PDF14|PDFVersion.PDF20Deprecated;
			return ver;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				// The stream element is validated first. If GetStreamElement yields null, a
				// missing required entry is reported before any key here is started.
				Element oHost = this.StreamElement;
				if (oHost != null)
				{
					oHost.Validate(validation);
				}
				if (oHost == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(am.bkj(1512978064));
				string oEntryType = EntryType;
				// A null type passes. Any value other than the one fixed name is reported as
				// incorrect.
				if (!(oEntryType == am.bkj(1512979251)) && oEntryType != null)//"EmbeddedFile"
					validation.ReportIncorrectEntryValue(oEntryType);
				validation.Start(am.bkj(1512964490));
				string oEntrySubtype = EntrySubtype;
				validation.Start(am.bkj(1513011805));
				// The nested parameters are validated recursively, with no Ref check, unlike the
				// streams inside the file set.
				EmbeddedFileParameterElement oEntryParams = EntryParams;
				if (oEntryParams != null) oEntryParams.Validate(validation);
				validation.Start(am.bkj(1513010756));
				int? oEntryEncryptionRevision = EntryEncryptionRevision;
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				// Clears the context and calls Finish on every exit path, including exceptions and
				// an early return from Start.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public StreamElement StreamElement
		{
			get
			{
				// Not cached: each access calls GetStreamElement again.
				return GetStreamElement();
			}
		}

		public string EntryType
		{
			get
			{
				return GetName(am.bkj(1512978064));//elementEntries.Type
			}
			set
			{
				SetName(am.bkj(1512978064), value);//elementEntries.Type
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

		public EmbeddedFileParameterElement EntryParams
		{
			get
			{
				// An absent key leaves the cache null, so the lookup repeats on each get.
				if (mEntryParams == null)
					mEntryParams = GetElement<EmbeddedFileParameterElement>(am.bkj(1513011805), false, null);//elementEntries.Params
				return mEntryParams;
			}
			set
			{
				mEntryParams = SetElement<EmbeddedFileParameterElement>(am.bkj(1513011805), false, null, value);//elementEntries.Params
			}
		}

		public int? EntryEncryptionRevision
		{
			get
			{
				return GetNum(am.bkj(1513010756));//elementEntries.EncryptionRevision
			}
			set
			{
				SetNum(am.bkj(1513010756), value);//elementEntries.EncryptionRevision
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Only the parameter element is cached. The name and number entries are always read
			// from the dictionary.
			mEntryParams = null;
		}
		#endregion self
	}

}
