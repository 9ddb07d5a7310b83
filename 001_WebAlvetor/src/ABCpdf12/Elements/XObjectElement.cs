/*
 * Wraps a PDF object that must be backed by a stream, exposing a type name and an array of file
 * specifications. Create builds a new StreamObject, and Assign rejects any object that is not a
 * stream. Validation checks the stream dictionary through StreamElement, the type value and each
 * item of the file specification array. The array is cached in mEntryAF until ClearCache drops it.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
	using WebAlvetor.ABCpdf12.Atoms;
	using WebAlvetor.ABCpdf12.Objects;
	using System;
	using System.Diagnostics;
	public class XObjectElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF;
		public XObjectElement()
		{
			Indirect = true;
		}
		public XObjectElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public XObjectElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
		public XObjectElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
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
		protected override void Create(IndirectObject host)
		{
			// Only the host's Soup is used, and the new StreamObject is assigned directly, so a
			// created element is always stream backed. The result of Assign is not checked here.
			Assign(new StreamObject(host.Soup));
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// This checks base.Object rather than the atom, so an atom not held by a stream object
			// is rejected and the constructors throw.
			return base.Assign(atom, host) && base.Object is StreamObject;
		}
		public override object Clone()
		{
			return WebAlvetor.ABCpdf12.Elements.Element.Clone<XObjectElement>(this, Indirect);
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown)
			{
				return version;
			}
			StreamElement streamElement = this.StreamElement;
			if (streamElement != null)
			{
				version = streamElement.GetEntryVersion(entry);
				if (version != PDFVersion.Unknown)
				{
					return version;
				}
			}
			if (entry == am.bkj(1512978064))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512994759))
			{
				version = PDFVersion.PDF20;
			}
			return version;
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
				StreamElement streamElement = this.StreamElement;
				if (streamElement != null)
				{
					streamElement.Validate(validation);
				}
				// A missing stream element is reported as a missing required entry, and only one
				// of these two branches can run.
				if (streamElement == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1512978064));
				string text = EntryType;
				// The type entry is optional, so only a non-null value other than the expected
				// name is reported.
				if (!(text == am.bkj(1512967730)) && text != null)
				{
					validation.ReportIncorrectEntryValue(text);
				}
				validation.Start(am.bkj(1512994759));
				ArrayElement<FileSpecificationElement> entryAF = EntryAF;
				if (entryAF != null)
				{
					// Count is read once before the loop and null items are skipped. mEntryAF is
					// the array the getter just cached, and it holds ValidationContext only during
					// the loop; the finally block clears it even if an item throws.
					int count = entryAF.Count;
					try
					{
						mEntryAF.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							FileSpecificationElement entryAFValue = entryAF[i];
							if (entryAFValue != null)
							{
								entryAFValue.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryAF.ValidationContext = null;
					}
				}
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
		public StreamElement StreamElement
		{
			get
			{
				return GetStreamElement();
			}
		}
		public string EntryType
		{
			get
			{
				return GetName(am.bkj(1512978064));
			}
			set
			{
				SetName(am.bkj(1512978064), value);
			}
		}
		public ArrayElement<FileSpecificationElement> EntryAF
		{
			get
			{
				if (mEntryAF == null)
				{
					mEntryAF = GetArrayElement<FileSpecificationElement>(am.bkj(1512994759), false, false, false, ElementFactories.FileSpecificationFactory);
				}
				return mEntryAF;
			}
			set
			{
				mEntryAF = SetArrayElement(am.bkj(1512994759), false, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Resetting the array cache makes the next EntryAF read fetch the array from the
			// dictionary again.
			mEntryAF = null;
		}
	}
}
