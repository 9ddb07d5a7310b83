/*
 * Wraps a dictionary of four plain values, two names and two numbers, that are read and written
 * straight through the base helpers with nothing cached. Assign accepts only dictionary atoms.
 * Validate checks Type against one accepted name and Subtype against three, and reports a Speed
 * that is not positive.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// A PDF Rich Media Animation Dictionary.
	/// </summary>
	/// <remarks>
	///	<para>Used to control the animation (if any) of RichMedia content.</para>
	/// </remarks>
	public class RichMediaAnimationElement: Element
	{
		public RichMediaAnimationElement(): base()
		{
		}
		public RichMediaAnimationElement(Atom atom, IndirectObject host): this()
		{
			if(!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		public RichMediaAnimationElement(IndirectObject obj): this()
		{
			if(!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		public RichMediaAnimationElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}		
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Any atom that is not a dictionary is rejected, which makes the atom constructor
			// throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}		
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}		
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			// All four entries below map to PDF17Extension3; any other key returns the base result
			// of 0.
			if(ver != 0)
				return ver;
			switch (entry)
			{
				case "Type":
				case "Subtype":
				case "PlayCount":
				case "Speed":
					{
						ver = PDFVersion.PDF17Extension3;
						break;
					}
			}
			return ver;
		}
		/// <exclude />
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				// Type
				validation.Start(am.bkj(1512978064));
				string type = EntryType;
				// An absent Type passes; only a present Type that differs from the one accepted
				// name is reported.
				if(type != am.bkj(1513009690) && type != null)
					validation.ReportIncorrectEntryValue(type);
				// Subtype
				validation.Start(am.bkj(1512964490));
				string subtype = EntrySubtype;
				// Subtype must be absent or one of three accepted names.
				if(subtype != am.bkj(1512991603) && subtype != am.bkj(1512998699) && subtype != am.bkj(1512998692) && subtype != null)
					validation.ReportIncorrectEntryValue(subtype);
				// PlayCount: Integer
				validation.Start(am.bkj(1513021222));
				int? playCount = EntryPlayCount;
				// Speed: Number
				validation.Start(am.bkj(1513021238));
				double? speed = EntrySpeed;
				// The lifted comparison is false for null, so a missing Speed passes. A Speed of 0
				// or -2 is reported as "0" or "-2", while 0.5 passes.
				if(speed <= 0)
					validation.ReportIncorrectEntryValue(speed.ToString());
			}
			catch(Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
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
		public string EntrySubtype
		{
			get
			{
				return GetName(am.bkj(1512964490));
			}
			set
			{
				SetName(am.bkj(1512964490), value);
			}
		}
		public int? EntryPlayCount
		{
			get
			{
				return GetNum(am.bkj(1513021222));
			}
			set
			{
				SetNum(am.bkj(1513021222), value);
			}
		}
		public double? EntrySpeed
		{
			get
			{
				// Speed is read as a real, whereas PlayCount is read as an integer through GetNum.
				return GetReal(am.bkj(1513021238));
			}
			set
			{
				SetReal(am.bkj(1513021238), value);
			}
		}
		public override void ClearCache()
		{
			// This class holds no cached wrappers, so only the base cache needs clearing.
			base.ClearCache();
		}
	}
}
