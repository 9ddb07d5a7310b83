/*
 * Wraps a PDF dictionary as an element with four entries: EntryC, a list of numbers; EntryW, a
 * nullable real; EntryS, a name; and EntryD, an array of elements of any detected type. EntryC and
 * EntryD are cached in protected fields on first access and cleared by ClearCache, while EntryW
 * and EntryS are read straight from the dictionary on each call. Validate checks that C holds
 * exactly three values, each between 0 and 1 inclusive. It also checks that S is one of two
 * accepted names or absent, validates each non-null element of D, and leaves W unchecked.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class BoxStyleElement : Element
	{
		public BoxStyleElement()
		{
		}
		public BoxStyleElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		public BoxStyleElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		public BoxStyleElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		// IElement Members
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override Object Clone()
		{
			return Clone<BoxStyleElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			// The base version takes precedence, and this table applies only when the base returns
			// None.
			if (v != PDFVersion.None) return v;
			if (entry == am.bkj(1512994742)) v = PDFVersion.PDF10;//C
			else if (entry == am.bkj(1512983319)) v = PDFVersion.PDF10;//W
			else if (entry == am.bkj(1512988249)) v = PDFVersion.PDF10;//S
			else if (entry == am.bkj(1512994389)) v = PDFVersion.PDF10;//D
			return v;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);

				ValidationContext = validation;

				validation.Start(am.bkj(1512994742));//C
				double d;
				// Reading EntryC also fills mEntryC, which the try block below uses to set the
				// context.
				IList<double> w = EntryC;
				if (w != null)
				{
					int oi, ol = w.Count;
					// A wrong count is reported once, but the loop still checks every value
					// present; for example, [0.2, 1.5] gives a count report of 3 against 2 plus
					// one value report for 1.5.
					if (ol != 3)
						validation.ReportIncorrectNumberOfEntries(3, ol);
					try
					{
						// The child's context is set only for the loop and restored to null in
						// finally, even if a value check throws.
						mEntryC.ValidationContext = ValidationContext;
						// Both bounds are inclusive, so 0.0 and 1.0 pass, and a single value can
						// trigger at most one of the two reports.
						for (oi=0; oi < ol; oi++) { d = w[oi]; if (d < 0.0) validation.ReportIncorrectEntryValue(d.ToString()); if (d > 1.0) validation.ReportIncorrectEntryValue(d.ToString()); }
					}
					finally { mEntryC.ValidationContext = null; }
				}

				validation.Start(am.bkj(1512983319));//W
				System.Nullable<Double> d1 = null;
				// W is read but has no rule, so any number or its absence passes.
				d1 = EntryW;
				{
				}

				validation.Start(am.bkj(1512988249));//S
				string o = EntryS;
				{
					// A null name means the entry is absent and is accepted; any name other than
					// the two listed is reported.
					if (o != am.bkj(1512988249) && o != am.bkj(1512994389) && o != null) validation.ReportIncorrectEntryValue(o);//S, D
				}

				validation.Start(am.bkj(1512994389));//D
				ArrayElement<Element> p4 = EntryD;
				{
					if (p4 != null)
					{
						Element e;
						int oj, ol = p4.Count;
						try
						{
							mEntryD.ValidationContext = ValidationContext;
							// Null slots are skipped, and each other element validates itself
							// recursively.
							for (oj=0; oj < ol; oj++) { e = p4[oj]; if (e != null) e.Validate(validation); }
						}
						finally { mEntryD.ValidationContext = null; }
					}
				}
			}
			catch (Exception e) { validation.ReportException(this, e); }
			finally { ValidationContext = null; validation.Finish(this); }
		}

		// Properties
		public IList<double> EntryC
		{
			get
			{
				// The array is read as numbers only, and a null result is not cached, so an absent
				// entry is looked up again on each get.
				if (mEntryC == null) mEntryC = GetAtomicArrayElement<double>(am.bkj(1512994742), false,
					AtomicTypes.Numbers);//C
				return mEntryC;
			}
			// The current cached list is passed in along with the new value, and the result
			// replaces the cache.
			set { mEntryC = SetAtomicArrayElement<double>(am.bkj(1512994742),
					AtomicTypes.Numbers, mEntryC, value); }//C
		}
		public System.Nullable<Double> EntryW
		{
			get { return GetReal(am.bkj(1512983319)); }//W
			set { SetReal(am.bkj(1512983319), value); }
		}
		public string EntryS
		{
			get { return GetName(am.bkj(1512988249)); }//S
			set { SetName(am.bkj(1512988249), value); }
		}
		public ArrayElement<Element> EntryD
		{
			get
			{
				// AutodetectFactory lets each array item become whatever element type is detected
				// for it.
				if (mEntryD == null) mEntryD = GetArrayElement<Element>(am.bkj(1512994389),
					false, false, false, ElementFactories.AutodetectFactory);//D
				return mEntryD;
			}
			set { mEntryD = SetArrayElement<Element>(am.bkj(1512994389),
					false, false, false, ElementFactories.AutodetectFactory, value); }//D
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryD = null;

		/// <summary>
		/// Clears the Element cache.
		/// </summary>
		/// <remarks>After its associated Object has been directly rewritten through the content API, an Element may contain outdated cached properties. Likewise, after the properties of an Element have been modified directly through the content API, that Element's associated Object may be outdated. This method forces the cache to be cleared and all properties to reflect their associated object.</remarks>
		/// <exception cref="System.Exception"/>
		public override void ClearCache()
		{
			// Clearing both cached fields forces EntryC and EntryD to re-read the dictionary on
			// their next access.
			base.ClearCache();
			mEntryC = null;
			mEntryD = null;
		}

		private static class Factories
		{
			public static Factory BoxStyle;
		}
	}
}
