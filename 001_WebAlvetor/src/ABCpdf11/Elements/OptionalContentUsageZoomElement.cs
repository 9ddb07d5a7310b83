/*
 * Wraps a dictionary with optional Min and Max real numbers. Both are read and written as nullable
 * doubles, so an absent entry reads as null. Construction and Assign follow the shared pattern and
 * accept only dictionaries. Validate reads each value under its own key's Start inside the try,
 * without further checks, so a failing read goes to ReportException.
 */
using System;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class OptionalContentUsageZoomElement : Element
	{
		public OptionalContentUsageZoomElement() : base()
		{
		}

		// copy construct
		public OptionalContentUsageZoomElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Can't initialise with supplied object");
			}
		}

		// copy construct
		public OptionalContentUsageZoomElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Can't initialise with supplied object");
			}
		}

		// this constructor will create the object
		public OptionalContentUsageZoomElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect as the parameterless constructor set it.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}
		public override object Clone() { return Clone<OptionalContentUsageZoomElement>(this, Indirect); }
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != default(PDFVersion))
			{
				return (version);
			}
			// Min and Max map to PDF10 when the base gives no version. Any other key gets the
			// default.
			if (entry == PDFName.MIN)
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == PDFName.MAX)
			{
				version = PDFVersion.PDF10;
			}
			return (version);
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;

				// Min
				validation.Start(PDFName.MIN);
				// Min and Max are read after Start for each key, with no comparison between them.
				var entryMin = EntryMin;

				// Max
				validation.Start(PDFName.MAX);
				var entryMax = EntryMax;
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public double? EntryMin
		{
			get
			{
				// GetReal yields null for an absent entry, which the nullable type carries to the
				// caller.
				return (GetReal(PDFName.MIN));
			}
			set
			{
				SetReal(PDFName.MIN, value);
			}
		}
		public double? EntryMax
		{
			get
			{
				return (GetReal(PDFName.MAX));
			}
			set
			{
				SetReal(PDFName.MAX, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
		}
		
	}
}
