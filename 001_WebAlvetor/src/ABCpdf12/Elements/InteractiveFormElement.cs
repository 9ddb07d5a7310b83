/*
 * Wraps an interactive form dictionary and exposes its Fields, NeedAppearances, SigFlags, CO, DR,
 * DA, Q and XFA entries. Element-valued entries are built lazily and cached in protected fields,
 * while the bool, int and string entries go straight to the dictionary on each access. Assign
 * accepts only dictionary atoms, which lets EntryXFA index DictAtom directly. Validate checks the
 * entries in a fixed order, recursing into field arrays, DR and XFA content, and ClearCache
 * discards every cached wrapper.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using static WebAlvetor.ABCpdf12.Elements.ElementFactories;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class InteractiveFormElement : Element
	{
		#region Public Constructors

		public InteractiveFormElement()
		{
		}

		public InteractiveFormElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public InteractiveFormElement(Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		/// <summary>
		/// Creates a new object in relation's host. Default leaves Indirect at whatever the base
		/// class set, since this type's parameterless constructor sets nothing.
		/// </summary>
		public InteractiveFormElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}

		#endregion

		#region Exposed Elements

		/// <summary>
		/// Cached Fields wrapper. Both accessors use FieldElementFromAtom, so items come back as
		/// FieldElement.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryFields;
		public ArrayElement<FieldElement> EntryFields
		{
			get
			{
				if (mEntryFields == null)
					mEntryFields = GetArrayElement<FieldElement>(am.bkj(1513011008), true, false, false, FieldElementFromAtom);
				return mEntryFields;
			}
			set
			{
				mEntryFields = SetArrayElement<FieldElement>(am.bkj(1513011008), true, false, false, FieldElementFromAtom, value);
			}
		}

		/// <summary>
		/// A null value means the entry is absent. Nothing is cached, so every get reads the
		/// dictionary again.
		/// </summary>
		public bool? EntryNeedAppearances
		{
			get
			{
				return GetBool(am.bkj(1512981529));
			}
			set
			{
				SetBool(am.bkj(1512981529), value);
			}
		}

		public int? EntrySigFlags
		{
			get
			{
				return GetNum(am.bkj(1513009082));
			}
			set
			{
				SetNum(am.bkj(1513009082), value);
			}
		}

		/// <summary>
		/// Cached CO wrapper. It is built the same way as Fields, so its items are FieldElement
		/// too.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryCO;
		public ArrayElement<FieldElement> EntryCO
		{
			get
			{
				if (mEntryCO == null)
					mEntryCO = GetArrayElement<FieldElement>(am.bkj(1513011843), true, false, false, FieldElementFromAtom);
				return mEntryCO;
			}
			set
			{
				mEntryCO = SetArrayElement<FieldElement>(am.bkj(1513011843), true, false, false, FieldElementFromAtom, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryDR;
		public ResourceElement EntryDR
		{
			get
			{
				if (mEntryDR == null)
					mEntryDR = GetElement<ResourceElement>(am.bkj(1512998804), false, null);
				return mEntryDR;
			}
			set
			{
				mEntryDR = (ResourceElement)SetElement<ResourceElement>(am.bkj(1512998804), false, null, value);
			}
		}

		public string EntryDA
		{
			get
			{
				return GetString(am.bkj(1513010233));
			}
			set
			{
				SetString(am.bkj(1513010233), value);
			}
		}

		public int? EntryQ
		{
			get
			{
				return GetNum(am.bkj(1513010179));
			}
			set
			{
				SetNum(am.bkj(1513010179), value);
			}
		}

		/// <summary>
		/// Holds either an array wrapper or a stream wrapper, depending on what the XFA entry
		/// resolved to when it was first read.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryXFA;
		public Element EntryXFA
		{
			get
			{
				if (mEntryXFA == null)
				{
					// The raw entry is resolved through Host so that a reference is followed
					// before its type is tested. If resolution yields null, the field stays null
					// and the lookup repeats on the next get.
					var atom = DictAtom[am.bkj(1513009077)];
					var target = Host.Resolve(atom);
					if (target != null)
					{
						// An array yields ArrayElement<Element>; any other resolved value is read
						// as a StreamElement.
						if (target is ArrayAtom)
							mEntryXFA = GetArrayElement<Element>(am.bkj(1513009077), false, false, false, AutodetectFactory);
						else
							mEntryXFA = GetElement<StreamElement>(am.bkj(1513009077), true, null);
					}
				}
				return mEntryXFA;
			}
			set
			{
				// Dispatches on the runtime type. Array and stream values keep their own wrappers,
				// any other element goes through AutodetectFactory, and null is passed to
				// SetElement with no factory.
				if (value is ArrayElement<Element>)
					mEntryXFA = SetArrayElement<Element>(am.bkj(1513009077), true, false, false, AutodetectFactory, value as ArrayElement<Element>);
				else if (value is StreamElement)
					mEntryXFA = SetElement<StreamElement>(am.bkj(1513009077), true, null, value as StreamElement);
				else if (value != null)
					mEntryXFA = SetElement<Element>(am.bkj(1513009077), true, AutodetectFactory, value);
				else
					mEntryXFA = SetElement<Element>(am.bkj(1513009077), false, null, null);
			}
		}

		#endregion

		#region Element

		/// <summary>
		/// Refuses any atom that is not a dictionary even when the base accepts it, so the
		/// atom-and-host constructor throws ArgumentException for such atoms.
		/// </summary>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<InteractiveFormElement>(this, Indirect);
		}

		/// <summary>
		/// Only the Fields key is added to the base class's required keys.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[]
				{
					am.bkj(1513011008)
				});
		}

		/// <summary>
		/// NeedAppearances and XFA return their introducing version combined with PDF20Deprecated
		/// via |, so their result is not a single plain version value.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown)
				return version;
			if (entry == am.bkj(1513011008))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512981529))
				version = (PDFVersion.PDF10 | PDFVersion.PDF20Deprecated);
			else if (entry == am.bkj(1513009082))
				version = PDFVersion.PDF13;
			else if (entry == am.bkj(1513011843))
				version = PDFVersion.PDF13;
			else if (entry == am.bkj(1512998804))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513010233))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513010179))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513009077))
				version = (PDFVersion.PDF15 | PDFVersion.PDF20Deprecated);
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;

				base.Validate(validation);
				ValidationContext = validation;
				{
					// Fields is required, so null reports a missing entry. Otherwise each non-null
					// field validates while the array borrows this element's context.
					validation.Start(am.bkj(1513011008));
					var ARR1 = EntryFields;
					if (ARR1 == null)
						validation.ReportMissingRequiredEntry();
					if (ARR1 != null)
					{
						var ARR1_n = ARR1.Count;
						try
						{
							mEntryFields.ValidationContext = ValidationContext;
							for (var j = 0; j < ARR1_n; ++j)
							{
								var PARTIAL_FIELD = ARR1[j];
								if (PARTIAL_FIELD != null)
									PARTIAL_FIELD.Validate(validation);
							}
						}
						finally
						{
							mEntryFields.ValidationContext = null;
						}
					}
				}
				{
					// These scalar entries are read under their own key. A read can only fail by
					// throwing, which the outer catch reports against this element.
					validation.Start(am.bkj(1512981529));
					var BOOL0 = EntryNeedAppearances;
				}
				{
					validation.Start(am.bkj(1513009082));
					var BM_FLAGS = EntrySigFlags;
				}
				{
					// CO is optional; each non-null item validates while the array borrows the
					// context, which is cleared in finally.
					validation.Start(am.bkj(1513011843));
					var ARR3 = EntryCO;
					if (ARR3 != null)
					{
						var ARR3_n = ARR3.Count;
						try
						{
							mEntryCO.ValidationContext = ValidationContext;
							for (var l = 0; l < ARR3_n; ++l)
							{
								var DICT_INDEX = ARR3[l];
								if (DICT_INDEX != null)
									DICT_INDEX.Validate(validation);
							}
						}
						finally
						{
							mEntryCO.ValidationContext = null;
						}
					}
				}
				{
					// DR is optional and is validated only when present.
					validation.Start(am.bkj(1512998804));
					var DICT4 = EntryDR;
					if (DICT4 != null)
						DICT4.Validate(validation);
				}
				{
					validation.Start(am.bkj(1513010233));
					var STR5 = EntryDA;
				}
				{
					validation.Start(am.bkj(1513010179));
					var NUM6 = EntryQ;
				}
				{
					// The generic-type test matches any ArrayElement<T>. For an array, each
					// non-null item is validated first, and then the XFA element itself is
					// validated whether it is an array or a stream.
					validation.Start(am.bkj(1513009077));
					var OBJECT7 = EntryXFA;
					if (OBJECT7 != null && OBJECT7.GetType().IsGenericType && OBJECT7.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
					{
						var WRANGLER = (IList<Element>)OBJECT7;
						if (WRANGLER != null)
						{
							var WRANGLER_n = WRANGLER.Count;
							for (var m = 0; m < WRANGLER_n; ++m)
							{
								var OBJECT7_r = WRANGLER[m];
								if (OBJECT7_r != null)
									OBJECT7_r.Validate(validation);
							}
						}
					}
					if (OBJECT7 != null && OBJECT7 != null)
						OBJECT7.Validate(validation);
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				// Cleared before Finish so no later use of this element sees a stale Validation.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Clears cached state
		/// </summary>
		public override void ClearCache()
		{
			// Dropping the XFA cache makes the next read detect array versus stream again.
			base.ClearCache();
			mEntryFields = null;
			mEntryCO = null;
			mEntryDR = null;
			mEntryXFA = null;
		}
		#endregion
	}
}
