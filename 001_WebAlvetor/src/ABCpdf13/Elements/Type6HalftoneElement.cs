/*
 * Represents a type 6 halftone dictionary with width, height, name and transfer-function entries,
 * and validates them. The transfer function may be a name or a function. Its getter therefore
 * resolves the raw atom first, wraps a name in a plain Element and parses anything else as a
 * FunctionElement. The setter picks the element type from the value it is given. The wrapper is
 * cached in mEntryTransferFunction until ClearCache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class Type6HalftoneElement : HalftoneElement
	{
		#region Initialization
		/// <summary>
		/// The parameterless constructor sets neither Indirect nor AnyEntryOK, so both keep the
		/// values the base gives them.
		/// </summary>
		public Type6HalftoneElement() : base() {}
		public Type6HalftoneElement(Atom atom, IndirectObject host) : this()
		{
			if (Assign(atom, host) == false) throw new ArgumentException(U.Cs);
		}
		public Type6HalftoneElement(IndirectObject obj) : this()
		{
			if (Assign(obj) == false) throw new ArgumentException(U.Co);
		}
		public Type6HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
		{	
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Methods
		public override object Clone()
		{
			return Clone<Type6HalftoneElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				U.HalftoneTypeKey,
				U.v,
				U.i,
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != 0) return result;

			if (entry == U.TypeKey) result = PDFVersion.PDF10;
			else if (entry == U.HalftoneTypeKey) result = PDFVersion.PDF10;
			else if (entry == U.gn) result = PDFVersion.PDF10;
			else if (entry == U.v) result = PDFVersion.PDF10;
			else if (entry == U.i) result = PDFVersion.PDF10;
			else if (entry == U.ie) result = PDFVersion.PDF10;
			return result;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this) == false) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(U.TypeKey);
				string type = EntryType;
				// The type entry is optional: absence passes, and only a present value other than
				// U.t1 is reported.
				if (type != U.t1) { if (type != null) validation.ReportIncorrectEntryValue(type); }

				validation.Start(U.HalftoneTypeKey);
				int? halfType = EntryHalftoneType;
				if (halfType == null) validation.ReportMissingRequiredEntry();
				if ((halfType != null) && (halfType != 6)) validation.ReportIncorrectEntryValue(halfType.ToString());

				validation.Start(U.gn);
				string name = EntryHalftoneName;

				validation.Start(U.v);
				if (EntryWidth == null) validation.ReportMissingRequiredEntry();

				validation.Start(U.i);
				if (EntryHeight == null) validation.ReportMissingRequiredEntry();

				validation.Start(U.ie);
				Element transferFunction = EntryTransferFunction;
				// A name value passes only when its text is U.hw, and a name with any other text
				// is reported. After that the element is validated whether it is a name or a
				// function.
				if (transferFunction != null)
				{
					if (transferFunction.Atom is NameAtom)
					{
						string str = ((NameAtom)transferFunction.Atom).Text;
						if ((str != U.hw) && (str != null)) validation.ReportIncorrectEntryValue(str);
					}
				}
				if (transferFunction != null) transferFunction.Validate(validation);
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

		// EntryHalftoneName
		public string EntryHalftoneName
		{
			get { return GetString(U.gn); }
			set { SetString(U.gn, value); }
		}

		// EntryWidth
		public int? EntryWidth
		{
			get { return GetNum(U.v); }
			set { SetNum(U.v, value); }
		}

		// EntryHeight
		public int? EntryHeight
		{
			get { return GetNum(U.i); }
			set { SetNum(U.i, value); }
		}

		// EntryTransferFunction
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryTransferFunction;
		public Element EntryTransferFunction
		{
			get
			{
				if (mEntryTransferFunction == null)
				{
					// entry is optional so check it is present before parsing
					Atom origAtom = DictAtom[U.ie];
					// The entry is resolved through the host before the name test. An absent entry
					// leaves the cache null, so the getter returns null without parsing and looks
					// again on the next read.
					Atom destAtom = Host.Resolve(origAtom);
					// A name is wrapped around origAtom rather than the resolved atom, so a
					// reference to a name stays a reference inside the wrapper.
					if (destAtom != null)
					{
						// identity case ... identity name - don't parse just wrap as it may not be a function
						if (destAtom is NameAtom) mEntryTransferFunction = new Element(origAtom, Host);
						// function case ... regular element
						else mEntryTransferFunction = GetElement<FunctionElement>(U.ie, false, ElementFactories.AutodetectFactory);
					}

				}
				return mEntryTransferFunction;
			}
			set
			{
				// The order of the tests matters. A name is tested first so it never reaches the
				// FunctionElement branch, another non-function value is wrapped as a plain
				// Element, and null removes the entry and clears the cache.
				if ((value != null) && (value.Atom is NameAtom))
				{
					// identity case: intentionally use base element type as FunctionElement expects a dictionary or stream
					mEntryTransferFunction = SetElement<Element>(U.ie, false, ElementFactories.AutodetectFactory, value);
				}
				else if (value is FunctionElement)
				{
					mEntryTransferFunction = SetElement<FunctionElement>(U.ie, false, ElementFactories.AutodetectFactory, (FunctionElement)value);
				}
				else if (value != null)
				{
					// wrap dictionaries in base element as they are not required to be functions
					mEntryTransferFunction = SetElement<Element>(U.ie, false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					// remove the entry
					mEntryTransferFunction = SetElement<Element>(U.ie, false, null, null);
				}
			}
		}
		#endregion

		#region Utilities
		public override void ClearCache()
		{
			base.ClearCache();
			// The cached transfer function is dropped so the next read resolves the entry again.
			mEntryTransferFunction = null;
		}
		#endregion
	}
}
