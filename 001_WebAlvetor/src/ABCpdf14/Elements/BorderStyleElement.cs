using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Typed view over a border style dictionary; Assign accepts only a dictionary atom.
	/// </summary>
	public class BorderStyleElement : Element
	{
		public BorderStyleElement()
		{
		}
		public BorderStyleElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		public BorderStyleElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		public BorderStyleElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			return Clone<BorderStyleElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			// Base class versions take precedence; the local list covers only this dictionary's
			// own keys.
			if (v != PDFVersion.None) return v;
			if (entry == am.bkj(1512978064)) v = PDFVersion.PDF10;//Type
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

				validation.Start(am.bkj(1512978064));//Type
				string n;
				n = EntryType;
				{
					// The type name, when present, must equal the single expected name; an absent
					// type is accepted.
					if (n != am.bkj(1512964962) && n != null) validation.ReportIncorrectEntryValue(n);//Border
				}

				validation.Start(am.bkj(1512983319));//W
				System.Nullable<Double> d = null;
				// The width is read so a failure to read it is caught and reported, but no range
				// is checked here.
				d = EntryW;
				{
				}

				validation.Start(am.bkj(1512988249));//S
				string o = EntryS;
				{
					// Five style names are allowed; absence is accepted.
					if (o != am.bkj(1512988249) && o != am.bkj(1512994389) && o != am.bkj(1512982751) && o != am.bkj(1512993850) && o != am.bkj(1512994349) && o != null) validation.ReportIncorrectEntryValue(o);//S, D, B, I, U
				}

				validation.Start(am.bkj(1512994389));//D
				ArrayElement<Element> a = EntryD;
				{
					// Reading EntryD fills mEntryD, so the cached field is non-null inside this
					// block and can carry the context.
					if (a != null)
					{
						Element e;
						int oi, ol = a.Count;
						try
						{
							// The array borrows this element's validation context only for the
							// loop; finally clears it even if an item throws.
							mEntryD.ValidationContext = ValidationContext;
							// Null items are skipped rather than reported.
							for (oi=0; oi < ol; oi++) { e = a[oi]; if (e != null) e.Validate(validation); }
						}
						finally { mEntryD.ValidationContext = null; }
					}
				}
			}
			catch (Exception e) { validation.ReportException(this, e); }
			finally { ValidationContext = null; validation.Finish(this); }
		}

		// Properties
		public string EntryType
		{
			get { return GetName(am.bkj(1512978064)); }//Type
			set { SetName(am.bkj(1512978064), value); }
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
				// Lazily created and cached; ClearCache must reset the field or a stale array
				// survives a direct object rewrite.
				if (mEntryD == null) mEntryD = GetArrayElement<Element>(am.bkj(1512994389),
					false, false, false, ElementFactories.AutodetectFactory);//D
				return mEntryD;
			}
			set { mEntryD = SetArrayElement<Element>(am.bkj(1512994389),
					false, false, false, ElementFactories.AutodetectFactory, value); }//D
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryD = null;

		/// <summary>
		/// Clears the Element cache.
		/// </summary>
		/// <remarks>After its associated Object has been directly rewritten through the content API, an Element may contain outdated cached properties. Likewise, after the properties of an Element have been modified directly through the content API, that Element's associated Object may be outdated. This method forces the cache to be cleared and all properties to reflect their associated object.</remarks>
		/// <exception cref="System.Exception"/>
		public override void ClearCache()
		{
			base.ClearCache();
			// Drop the cached dash array so the next read rebuilds it from the underlying object.
			mEntryD = null;
		}

		private static class Factories
		{
			public static Factory BorderStyle;
		}
	}
}
