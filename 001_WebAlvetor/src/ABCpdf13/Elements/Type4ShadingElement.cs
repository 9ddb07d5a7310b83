/*
 * Represents a type 4 shading held in a PDF stream, with typed accessors for its numeric, decode
 * and function entries and a validator for them. A new instance either adopts an existing stream
 * atom or creates a new stream in the host's soup. The decode and function arrays are cached in
 * protected fields on first read and dropped by ClearCache. Validate attaches its validation
 * context to those cached arrays only while it walks them.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;


namespace WebAlvetor.ABCpdf13.Elements
{
	public class Type4ShadingElement : ShadingElement
	{
		#region Initialization
		public Type4ShadingElement() : base() 
		{
			Indirect = true;
		}
		public Type4ShadingElement(Atom atom, IndirectObject host) : this()
		{
			if (Assign(atom, host) == false) throw new ArgumentException(U.Cs);
		}
		public Type4ShadingElement(IndirectObject obj) : this()
		{
			if (Assign(obj) == false) throw new ArgumentException(U.Co);
		}
		public Type4ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
		{	
			// The relation's host supplies the soup for the new stream. The Default option leaves
			// the indirect flag that the parameterless constructor set.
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
			return base.Assign(atom, host) && (Object is StreamObject);
		}
		public override object Clone()
		{
			return Clone<Type4ShadingElement>(this, Indirect);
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
				U.BitsPerFlagKey,
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			// Lookup order is the base class, then the stream's own entries, then this type's
			// keys. A zero from one step passes to the next, and a key that none of them knows
			// stays zero.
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
			else if (entry == U.BitsPerFlagKey) result = PDFVersion.PDF10;
			return result;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called and the context
				// is cleared even when Start declines this element. An exception thrown during the
				// checks is reported rather than propagated.
				if (validation.Start(this) == false) return;
				base.Validate(validation);
				ValidationContext = validation;

				StreamElement str = StreamElement;
				if (str != null) str.Validate(validation);
				if (str == null) validation.ReportMissingRequiredEntry();

				validation.Start(U.g);
				int? shadingType = EntryShadingType;
				if (shadingType == null) validation.ReportMissingRequiredEntry();
				// A missing type and a wrong type are reported differently: null gives a
				// missing-entry report, while a value such as 5 is reported as the incorrect value
				// "5".
				if ((shadingType != null) && (shadingType != 4)) validation.ReportIncorrectEntryValue(shadingType.ToString());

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
				// The function entry is optional, so its absence is not reported. Each non-null
				// function in the array is validated recursively with the same Validation.
				if (array != null)
				{
					int count = array.Count;
					try
					{
						// The context stays attached only for the walk and is detached in finally
						// even if a function's validation throws, so the cached array does not
						// keep a finished validation.
						mEntryFunction.ValidationContext = ValidationContext;
						for (int n = 0; n < count; n++)
						{
							FunctionElement element = array[n];
							if (element != null) element.Validate(validation);
						}
					}
					finally { mEntryFunction.ValidationContext = null; }
				}

				validation.Start(U.BitsPerFlagKey);
				int? flag = EntryBitsPerFlag;
				if (flag == null) validation.ReportMissingRequiredEntry();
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
				// The array is read once from the dictionary as numbers and then cached. A null
				// result is not cached, so an absent entry is looked up again on every read.
				if (mEntryDecode == null) mEntryDecode = GetAtomicArrayElement<double>(U.f, false, AtomicTypes.Numbers);
				return mEntryDecode;
			}
			// The setter writes through the helper and keeps whatever the helper returns as the
			// new cache.
			set { mEntryDecode = SetAtomicArrayElement(U.f, AtomicTypes.Numbers, mEntryDecode, value); }
		}
		public ArrayElement<FunctionElement> EntryFunction
		{
			get
			{
				if (mEntryFunction == null) mEntryFunction = GetArrayElement<FunctionElement>(U.gf, false, true, false, ElementFactories.AutodetectFactory);
				return mEntryFunction;
			}
			set { mEntryFunction = SetArrayElement(U.gf, false, true, false, ElementFactories.AutodetectFactory, value); }
		}
		public int? EntryBitsPerFlag
		{
			get { return GetNum(U.BitsPerFlagKey); }
			set { SetNum(U.BitsPerFlagKey, value); }
		}
		#endregion

		#region Utilities
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached wrappers makes the next getter rebuild them from the current
			// dictionary.
			mEntryDecode = null;
			mEntryFunction = null;
		}
		#endregion
	}
}
