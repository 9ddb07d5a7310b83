/*
 * Represents a type 5 shading stored as a PDF stream, exposing its numeric, decode, function and
 * vertices-per-row entries and validating them. A new instance either adopts a stream atom,
 * throwing when the atom is not a stream, or creates an empty stream in the host's soup and then
 * wraps it. The decode and function arrays are cached on first read and cleared by ClearCache.
 * Validate checks the stream first, then each entry in turn under its own key.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;


namespace WebAlvetor.ABCpdf13.Elements
{
	public class Type5ShadingElement : ShadingElement
	{
		#region Initialization
		public Type5ShadingElement() : base() 
		{
			Indirect = true;
		}
		public Type5ShadingElement(Atom atom, IndirectObject host) : this()
		{
			if (Assign(atom, host) == false) throw new ArgumentException(U.Cs);
		}
		public Type5ShadingElement(IndirectObject obj) : this()
		{
			if (Assign(obj) == false) throw new ArgumentException(U.Co);
		}
		public Type5ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
		{	
			// Only the explicit Indirect and Direct options change the flag set by the
			// parameterless constructor; Default keeps it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		protected override void Create(IndirectObject host)
		{
			// prepare the soup
			StreamObject obj = new StreamObject(host.Soup);

			// create backwards - object before wrapper
			Assign(obj);
		}
		#endregion

		#region Methods
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// A non-stream atom fails here, which makes the atom constructor throw
			// ArgumentException.
			return base.Assign(atom, host) && (Object is StreamObject);
		}
		public override object Clone()
		{
			return Clone<Type5ShadingElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				U.g,
				U.ge,
				U.h,
				U.f,
				U.g3
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			// An entry the base class knows returns at once. U.g3, if neither the base nor the
			// stream knows it, falls through to PDF10, and an unlisted key returns zero.
			if (result != 0) return result;

			StreamElement str = StreamElement;
			if (str != null)
			{
				result = str.GetEntryVersion(entry);
				if (result != 0) return result;
			}

			if (entry == U.g) result = PDFVersion.PDF10;
			else if (entry == U.ge) result = PDFVersion.PDF10;
			else if (entry == U.h) result = PDFVersion.PDF10;
			else if (entry == U.f) result = PDFVersion.PDF10;
			else if (entry == U.gf) result = PDFVersion.PDF10;
			else if (entry == U.g3) result = PDFVersion.PDF10;
			return result;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// The finally block still runs after this return, so Finish is called and the
				// context is cleared. Exceptions from the checks below are reported through
				// ReportException instead of escaping.
				if (validation.Start(this) == false) return;
				base.Validate(validation);
				ValidationContext = validation;

				StreamElement str = StreamElement;
				if (str != null) str.Validate(validation);
				if (str == null) validation.ReportMissingRequiredEntry();

				validation.Start(U.g);
				int? shadingType = EntryShadingType;
				if (shadingType == null) validation.ReportMissingRequiredEntry();
				// Only 5 is accepted. Another number such as 4 is reported as the text "4", and
				// absence is reported as a missing required entry.
				if ((shadingType != null) && (shadingType != 5)) validation.ReportIncorrectEntryValue(shadingType.ToString());

				validation.Start(U.ge);
				if (EntryBitsPerCoordinate == null) validation.ReportMissingRequiredEntry();

				validation.Start(U.h);
				if (EntryBitsPerComponent == null) validation.ReportMissingRequiredEntry();

				validation.Start(U.f);
				IList<double> values = EntryDecode;
				if (values == null) validation.ReportMissingRequiredEntry();
				if (values != null)
				{
					int count = values.Count;
					try
					{
						mEntryDecode.ValidationContext = ValidationContext;
						for (int n = 0; n < count; n++)
						{
							double value = values[n];
						}
					}
					finally { mEntryDecode.ValidationContext = null; }
				}

				validation.Start(U.gf);
				ArrayElement<FunctionElement> array = EntryFunction;
				// Functions are optional here. Each non-null entry is validated recursively, with
				// the array's context attached for the walk and removed in finally even when a
				// function throws.
				if (array != null)
				{
					int count = array.Count;
					try
					{
						mEntryFunction.ValidationContext = ValidationContext;
						for (int n = 0; n < count; n++)
						{
							FunctionElement element = array[n];
							if (element != null) element.Validate(validation);
						}
					}
					finally { mEntryFunction.ValidationContext = null; }
				}

				validation.Start(U.g3);
				// The entry is required, but only its presence is checked; its value is not
				// range-tested.
				if (EntryVerticesPerRow == null) validation.ReportMissingRequiredEntry();
			}
			catch (Exception x) { validation.ReportException(this, x); }
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Actions
		// EntryDecode
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDecode;
		// EntryFunction
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;
		public StreamElement StreamElement { get { return GetStreamElement(); } }
		public int? EntryBitsPerCoordinate
		{
			get { return GetNum(U.ge); }
			set { SetNum(U.ge, value); }
		}
		public int? EntryBitsPerComponent
		{
			get { return GetNum(U.h); }
			set { SetNum(U.h, value); }
		}
		public IList<double> EntryDecode
		{
			get
			{
				// The array is cached after the first successful read. A null result leaves the
				// field null, so an absent entry is looked up again each time.
				if (mEntryDecode == null) mEntryDecode = GetAtomicArrayElement<double>(U.f, false, AtomicTypes.Numbers);
				return mEntryDecode;
			}
			set { mEntryDecode = SetAtomicArrayElement(U.f, AtomicTypes.Numbers, mEntryDecode, value); }
		}
		public ArrayElement<FunctionElement> EntryFunction
		{
			get
			{
				// The items come from the autodetect factory, and the array is cached in the same
				// way as the decode array.
				if (mEntryFunction == null) mEntryFunction = GetArrayElement<FunctionElement>(U.gf, false, true, false, ElementFactories.AutodetectFactory);
				return mEntryFunction;
			}
			set { mEntryFunction = SetArrayElement(U.gf, false, true, false, ElementFactories.AutodetectFactory, value); }
		}
		public int? EntryVerticesPerRow
		{
			get { return GetNum(U.g3); }
			set { SetNum(U.g3, value); }
		}
		#endregion

		#region Utilities
		public override void ClearCache()
		{
			base.ClearCache();
			// Both cached arrays are dropped so the next read reflects the current dictionary.
			mEntryDecode = null;
			mEntryFunction = null;
		}
		#endregion
	}
}
