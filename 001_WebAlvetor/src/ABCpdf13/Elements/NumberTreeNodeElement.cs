/*
 * Wraps one node of a PDF number tree. Kids lists child nodes, Nums holds alternating integer keys
 * and values of type T, and Limits gives the key range. KidsFactory builds each child and hands it
 * this node's ElementFactory, so a factory set on the root reaches every level. NumsFactory
 * decides, per array position, whether an item is a key or a value. Validate recurses through
 * Kids, checks the key/value pairing in Nums, and checks that Limits has two entries.
 */
#pragma warning disable 1591

using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections;

using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class NumberTreeNodeElement<T> : TreeNodeElement where T : Element, new()
	{
		/// <summary>
		/// Cached array wrappers, filled on the first read of their properties and replaced by the
		/// setters.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ArrayElement<NumberTreeNodeElement<T>> mEntryKids;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ArrayElement<Element> mEntryNums;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AtomicArrayElement<Int32> mEntryLimits;

		/// <summary>
		/// Nodes default to indirect objects.
		/// </summary>
		public NumberTreeNodeElement()
		{
			Indirect = true;
		}

		public NumberTreeNodeElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("Atom is not valid.");
		}

		public NumberTreeNodeElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException("IndirectObject is not valid.");
		}

		public NumberTreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None)
				return v;
			switch (entry)
			{
				case "Kids":
				case "Nums":
				case "Limits":
					return PDFVersion.PDF10;
			}
			return PDFVersion.None;
		}

		public override void Validate(Validation validation)
		{
			// Exceptions are reported rather than thrown; the finally block always clears the
			// context and calls Finish.
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				this.ValidationContext = validation;
				validation.Start("Kids");
				ArrayElement<NumberTreeNodeElement<T>> z0 = this.EntryKids;
				if (z0 != null)
				{
					int z0n;
					NumberTreeNodeElement<T> z0x;
					var atts_z0 = z0;
					try
					{
						// The array's context is set during the walk and cleared in finally, even
						// if a child throws; each non-null child validates itself recursively.
						atts_z0.ValidationContext = validation;
						z0n = z0.Count;
						for (var z0i = 0; z0i < z0n; z0i++)
						{
							z0x = z0[z0i];
							if (z0x != null)
								z0x.Validate(validation);
						}
					}
					finally
					{
						atts_z0.ValidationContext = null;
					}
				}
				validation.Start("Nums");
				ArrayElement<Element> z2 = this.EntryNums;
				if (z2 != null)
				{
					var atts_z2 = z2;
					int z2n;
					Element z2x;
					try
					{
						atts_z2.ValidationContext = validation;
						z2n = z2.Count;
						// Nums must hold whole pairs, so an odd count such as 5 is reported
						// together with 6, the next even count.
						if (z2n % 2 == 1)
							validation.ReportIncorrectNumberOfEntries(z2n, z2n + 1);
						for (var z2i = 0; z2i < z2n; z2i++)
						{
							z2x = z2[z2i];
							if (z2x != null)
							{
								// Even positions are keys, and each must be a number atom.
								if (z2i % 2 == 0)
								{
									validation.Start(z2i);
									validation.Seen(z2x.Ref);
									if (z2x.NumAtom == null)
										validation.ReportIncorrectItemType(typeof(NumAtom).Name, z2x.Atom.GetType().Name, z2x.Atom);
								}
								// Odd positions are values and must be of type T; otherwise the
								// expected and actual type names are reported.
								if (z2i % 2 == 1)
								{
									if (z2x is T)
									{
										z2x.Validate(validation);
									}
									else
									{
										validation.Start(z2i);
										validation.ReportIncorrectItemType(typeof(T).Name, z2x.GetType().Name, z2x.Atom);
									}
								}
							}
						}
					}
					finally
					{
						atts_z2.ValidationContext = null;
					}
				}
				validation.Start("Limits");
				IList<Int32> z3 = this.EntryLimits;
				if (z3 != null)
				{
					var n = z3.Count;
					// Limits must hold exactly two numbers.
					if (n != 2)
						validation.ReportIncorrectNumberOfEntries(2, n);
					int x;
					var atts_z3 = this.mEntryLimits;
					try
					{
						atts_z3.ValidationContext = this.ValidationContext;
						for (var i = 0; i < n; i++)
						{
							x = z3[i];
						}
					}
					finally
					{
						atts_z3.ValidationContext = null;
					}
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		public ArrayElement<NumberTreeNodeElement<T>> EntryKids
		{
			get
			{
				if (mEntryKids == null)
				{
					mEntryKids = GetArrayElement<NumberTreeNodeElement<T>>("Kids", false, false, false, KidsFactory);
				}
				return mEntryKids;
			}
			set
			{
				mEntryKids = SetArrayElement<NumberTreeNodeElement<T>>("Kids", false, false, false, KidsFactory, value);
			}
		}

		private Element KidsFactory(Atom a, IndirectObject b, Object c)
		{
			((IndirectObject)b).Resolve(a);
			NumberTreeNodeElement<T> e = new NumberTreeNodeElement<T>();
			if (e.Assign(a, b))
			{
				e.ElementFactory = ElementFactory;
				return e;
			}
			return null;
		}

		public ArrayElement<Element> EntryNums
		{
			get
			{
				if (mEntryNums == null)
				{
					mEntryNums = GetArrayElement<Element>("Nums", false, false, false, NumsFactory);
				}
				return mEntryNums;
			}
			set
			{
				mEntryNums = SetArrayElement<Element>("Nums", false, false, false, NumsFactory, value);
			}
		}

		private Element NumsFactory(Atom a, IndirectObject b, Object c)
		{
			// c carries the item's position. Index 2 is even, so it becomes a plain Element key,
			// while index 3 goes through the value factories below.
			if ((Int32)c % 2 == 0)
				return new Element(a, b);
			// A custom factory takes precedence. After that, some T types use the shared
			// factories; otherwise a new T is assigned, and null is returned when assignment
			// fails.
			if (ElementFactory != null)
				return ElementFactory(a, b, c);
			if (typeof(T) == typeof(FileSpecificationElement))
				return ElementFactories.FileSpecificationFactory(a, b, c);
			if (typeof(T) == typeof(RenditionElement))
				return ElementFactories.AutodetectFactory(a, b, c);
			if (typeof(T) == typeof(WebCaptureContentSetElement))
				return ElementFactories.AutodetectFactory(a, b, c);
			if (typeof(T) == typeof(Element))
				return ElementFactories.AutodetectFactory(a, b, c);
			T e = new T();
			return e.Assign(a, b) ? e : default(T);
		}

		public IList<Int32> EntryLimits
		{
			get
			{
				if (mEntryLimits == null)
				{
					// Limits is read as an array of numbers.
					mEntryLimits = GetAtomicArrayElement<Int32>("Limits", false, AtomicTypes.Numbers);
				}
				return mEntryLimits;
			}
			set
			{
				mEntryLimits = SetAtomicArrayElement<Int32>("Limits", AtomicTypes.Numbers, mEntryLimits, value);
			}
		}

	}
}
