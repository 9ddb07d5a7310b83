/*
 * Wraps a type 6 halftone dictionary with required width and height numbers, an optional name, and
 * a transfer-function entry that may hold either a name or a function. EntryTransferFunction
 * resolves the stored atom to decide which wrapper to build and caches it until ClearCache.
 * Validate checks the type and halftone-type values, reports missing width or height, and accepts
 * a name-valued transfer function only when it equals one fixed name, then validates that entry
 * either way.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#endregion

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Native support for halftone type 6.
	/// </summary>
	public class Type6HalftoneElement : HalftoneElement
	{
		/// <summary>
		/// Typed as Element rather than FunctionElement because a name value is held as a plain
		/// Element.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryTransferFunction;
		#region Create
		/// <summary>
		/// Create a new empty element.
		/// </summary>
		public Type6HalftoneElement()
		{
		}
		/// <summary>
		/// Construct an element from an atom.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		public Type6HalftoneElement(Atom atom, IndirectObject host) : this()
		{
			// Assign is the inherited binding here; this class adds no stream requirement.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		/// <summary>
		/// Constructs an element from an indirect object.
		/// </summary>
		/// <param name="obj">The indirect object.</param>
		public Type6HalftoneElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Creates a new element related to an existing element.
		/// </summary>
		/// <param name="relation">A reference element.</param>
		/// <param name="options">The CreationOptions.</param>
		public Type6HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// This class has no Create override, so the inherited one builds the backing object.
			Create(relation.Host);
		}
		#endregion

		#region Clone
		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>A clone object.</returns>
		public override object Clone()
		{
			return Clone<Type6HalftoneElement>(this, Indirect);
		}
		#endregion

		#region Dict
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Three keys are required; the type, name and transfer-function keys only get a
			// version below.
			entries.AddRange(new string[] { am.bkj(1513009504), am.bkj(1512975010), am.bkj(1512975038) });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion p = base.GetEntryVersion(entry);
			if (p != PDFVersion.Uninitialized)
				return p;
			// Only six keys get a version here; any other key comes back Uninitialized unless the
			// base class knows it.
			if (entry == am.bkj(1512978064))
				p = PDFVersion.PDF10;
			if (entry == am.bkj(1513009504))
				p = PDFVersion.PDF10;
			if (entry == am.bkj(1513015457))
				p = PDFVersion.PDF10;
			if (entry == am.bkj(1512975010))
				p = PDFVersion.PDF10;
			if (entry == am.bkj(1512975038))
				p = PDFVersion.PDF10;
			if (entry == am.bkj(1513015476))
				p = PDFVersion.PDF10;
			return p;
		}
		#endregion
		#region Validation
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish always pairs with Start.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				string type = EntryType;
				// The type entry may be absent; only a present value other than the expected name
				// is reported.
				if (type != null && type != am.bkj(1513008755))
					validation.ReportIncorrectEntryValue(type);
				validation.Start(am.bkj(1513009504));
				int? halftoneType = EntryHalftoneType;
				if (!halftoneType.HasValue)
					validation.ReportMissingRequiredEntry();
				// Example: 6 passes, 5 is reported as the incorrect value "5", and absence is
				// reported only as missing.
				if (halftoneType.HasValue && halftoneType.GetValueOrDefault() != 6)
					validation.ReportIncorrectEntryValue(halftoneType.ToString());
				validation.Start(am.bkj(1513015457));
				// The name entry is read under its own Start, but no rule is applied to its value.
				string halftoneName = EntryHalftoneName;
				validation.Start(am.bkj(1512975010));
				int? width = EntryWidth;
				// Width and height are only checked for presence; their sizes are not compared
				// here.
				if (!width.HasValue)
					validation.ReportMissingRequiredEntry();
				validation.Start(am.bkj(1512975038));
				int? height = EntryHeight;
				if (!height.HasValue)
					validation.ReportMissingRequiredEntry();
				validation.Start(am.bkj(1513015476));
				Element transferFunction = EntryTransferFunction;
				// Only name values are compared; a function skips this test and goes straight to
				// its own validation.
				if (transferFunction != null && transferFunction.Atom is NameAtom)
				{
					string name = ((NameAtom)transferFunction.Atom).Text;
					// Example: the expected name passes; any other name is reported as incorrect,
					// and the element is still validated below.
					if (name != null && name != am.bkj(1512983572))
						validation.ReportIncorrectEntryValue(name);
				}
				if (transferFunction != null && transferFunction != null)
					transferFunction.Validate(validation);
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
		#endregion

		#region EntryHalftoneName
		/// <summary>
		/// The HalftoneName entry.
		/// </summary>
		public string EntryHalftoneName
		{
			get => GetString(am.bkj(1513015457));
			set => SetString(am.bkj(1513015457), value);
		}
		#endregion
		#region EntryWidth
		/// <summary>
		/// The Width entry.
		/// </summary>
		public int? EntryWidth
		{
			get => GetNum(am.bkj(1512975010));
			set => SetNum(am.bkj(1512975010), value);
		}
		#endregion
		#region EntryHeight
		/// <summary>
		/// The Height entry.
		/// </summary>
		public int? EntryHeight
		{
			get => GetNum(am.bkj(1512975038));
			set => SetNum(am.bkj(1512975038), value);
		}
		#endregion
		#region EntryTransferFunction
		/// <summary>
		/// The TransferFunction entry.
		/// </summary>
		public Element EntryTransferFunction
		{
			get
			{
				if (mEntryTransferFunction == null)
				{
					// The resolved value picks the wrapper type, while a plain Element is built
					// from the atom as it is stored.
					Atom atom = DictAtom[am.bkj(1513015476)];
					Atom value = Host.Resolve(atom);
					// When the entry is absent or resolves to null, nothing is cached and null is
					// returned, so the next read looks again.
					if (value != null)
					{
						// Any value that is not a name goes through GetElement as a
						// FunctionElement; if that yields null, the field stays null.
						if (value is NameAtom)
							mEntryTransferFunction = new Element(atom, Host);
						else
							mEntryTransferFunction = GetElement<FunctionElement>(am.bkj(1513015476), false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryTransferFunction;
			}
			set
			{
				// A name-backed element is stored as a plain Element, a FunctionElement keeps its
				// function type, any other element is stored as a plain Element, and null is
				// passed to SetElement with no factory.
				if (value != null && value.Atom is NameAtom)
					mEntryTransferFunction = SetElement<Element>(am.bkj(1513015476), false, ElementFactories.AutodetectFactory, value);
				else if (value is FunctionElement)
					mEntryTransferFunction = SetElement<FunctionElement>(am.bkj(1513015476), false, ElementFactories.AutodetectFactory, value as FunctionElement);
				else
				{
					if (value != null)
						mEntryTransferFunction = SetElement<Element>(am.bkj(1513015476), false, ElementFactories.AutodetectFactory, value);
					else
						mEntryTransferFunction = SetElement<Element>(am.bkj(1513015476), false, null, null);
				}
			}
		}
		#endregion

		#region Cache
		/// <summary>
		/// Clear the element cache.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached entry makes the next read resolve the transfer-function atom
			// again.
			mEntryTransferFunction = null;
		}
		#endregion
	}
}
