/*
 * Wraps a PDF dictionary atom and exposes its entries as typed properties, with Validate checking
 * them against fixed rules. The rate, volume, show-controls, mode and synchronous entries are read
 * and written on every access through the base Element get/set helpers. The start, duration and
 * two array entries are wrapped in Element objects, which are built lazily and cached in protected
 * fields. ClearCache drops those cached wrappers, so the next read re-reads the dictionary.
 * Validate walks the entries in a fixed order, passing each entry's key to validation.Start before
 * any Report calls for it, and holds ValidationContext for the whole walk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// NiL!NDocDebugQuote!NiL MovieActivationElement is a wrapper for the PDF specification element NiL!NDocDebugQuote!NiL MovieActivation. NiL/!NDocDebugQuote!NiL
	/// </summary>
	public class MovieActivationElement : Element
	{
		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieActivationElement"]/NDocConstructor[@paramscount="0"]/*' />
		public MovieActivationElement()
		{
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieActivationElement"]/NDocConstructor[@paramscount="2"]/*' />
		public MovieActivationElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			// Assign is the override below, so construction throws ArgumentException when base
			// assignment fails or the atom is not a dictionary.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieActivationElement"]/NDocConstructor[@paramscount="1"]/*' />
		public MovieActivationElement(Objects.IndirectObject obj) : this()
		{
			// Binds through the base Assign(IndirectObject); a false result ends construction with
			// ArgumentException.
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieActivationElement"]/NDocConstructor[@paramscount="2"]/*' />
		public MovieActivationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default leaves Indirect as the parameterless constructor and base
			// class left it, and only Indirect or Direct override it. Indirect is settled before
			// Create runs, so Create sees the chosen value.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			// The new element is created in the relation's host, so only relation.Host is used and
			// relation must not be null.
			Create(relation.Host);
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieActivationElement"]/NDocMethod[@paramscount="2"]/*' />
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// The dictionary check runs only if base assignment succeeds, and a non-dictionary
			// atom makes Assign return false even when base.Assign accepted it.
			return base.Assign(atom, host) && (Atom is Atoms.DictAtom);
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieActivationElement"]/NDocMethod[@paramscount="0"]/*' />
		public override object Clone()
		{
			return Clone(this, Indirect);
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieActivationElement"]/NDocMethod[@paramscount="1"]/*' />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Any entry with a base version keeps that version and also gains the PDF17Obsolescent
			// flag.
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None)
			{
				return v | PDFVersion.PDF17Obsolescent;
			}
			// These nine keys are exactly the keys read by this class's properties, and each
			// reports PDF 1.0 plus obsolescent. Any other key falls through and returns the base
			// result, None.
			if (entry == am.bkj(1513012988)
				|| entry == am.bkj(1513006026)
				|| entry == am.bkj(1513006021)
				|| entry == am.bkj(1513005999)
				|| entry == am.bkj(1513006008)
				|| entry == am.bkj(1513006032)
				|| entry == am.bkj(1513005967)
				|| entry == am.bkj(1513005981)
				|| entry == am.bkj(1513005935))
			{
				return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			}
			return v;
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieActivationElement"]/NDocMethod[@paramscount="1"]/*' />
		public override void Validate(Validation validation)
		{
			try
			{
				// If Start(this) returns false the entry checks are skipped, but the finally block
				// still clears ValidationContext and calls Finish, so Start and Finish stay
				// paired.
				if (validation.Start(this))
				{
					base.Validate(validation);
					// Set after base.Validate returns and cleared in finally, so it is non-null
					// only during this method's own entry checks. The array checks below copy it
					// into the cached array wrappers.
					ValidationContext = validation;

					// The Report calls below take no key, so each group of checks is preceded by a
					// Start call with that entry's key.
					validation.Start(am.bkj(1513012988));
					{
						Element entry = EntryStart;
						if (entry != null)
						{
							// Only a negative number is reported: -5 is reported, while 0 or a
							// missing number passes.
							if (entry.Atom is Atoms.NumAtom)
							{
								int? t = (entry.Atom as Atoms.NumAtom).Num;
								if (t != null && t < 0)
								{
									validation.ReportIncorrectEntryValue(t.ToString());
								}
							}
							else if (entry.Atom is Atoms.StringAtom)
							{
								string t = (entry.Atom as Atoms.StringAtom).Text;
							}
							else if (entry.GetType().IsGenericType && entry.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
							{
								IList<Element> a = (IList<Element>)entry;
								if (a != null)
								{
									for (int n = a.Count, i = 0; i < n; ++i)
									{
										Element item = a[i];
										if (item != null)
										{
											item.Validate(validation);
										}
									}
								}
							}
						}
					}
					validation.Start(am.bkj(1513006026));
					{
						Element entry = EntryDuration;
						if (entry != null)
						{
							// Accepts the same three shapes as EntryStart, but a number here has
							// no range check; only array items are validated.
							if (entry.Atom is Atoms.NumAtom)
							{
								double? t = (entry.Atom as Atoms.NumAtom).Num;
							}
							else if (entry.Atom is Atoms.StringAtom)
							{
								string t = (entry.Atom as Atoms.StringAtom).Text;
							}
							else if (entry.GetType().IsGenericType && entry.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
							{
								IList<Element> a = (IList<Element>)entry;
								if (a != null)
								{
									for (int n = a.Count, i = 0; i < n; ++i)
									{
										Element item = a[i];
										if (item != null)
										{
											item.Validate(validation);
										}
									}
								}
							}
						}
					}
					validation.Start(am.bkj(1513006021));
					{
						double? t = EntryRate;
					}
					validation.Start(am.bkj(1513005999));
					{
						// Lifted comparisons on double? are false for null, so a missing volume
						// passes. For example, 1.5 or -0.2 is reported, while 0.0 and 1.0 pass.
						double? t = EntryVolume;
						if (t < 0.0)
						{
							validation.ReportIncorrectEntryValue(t.ToString());
						}
						if (t > 1.0)
						{
							validation.ReportIncorrectEntryValue(t.ToString());
						}
					}
					validation.Start(am.bkj(1513006008));
					{
						bool? t = EntryShowControls;
					}
					validation.Start(am.bkj(1513006032));
					{
						// A name other than the four accepted values is reported, and a missing
						// entry (null) is allowed.
						string t = EntryMode;
						if (t != am.bkj(1513005948)
							&& t != am.bkj(1513005899)
							&& t != am.bkj(1513005894)
							&& t != am.bkj(1513005907)
							&& t != null)
						{
							validation.ReportIncorrectEntryValue(t);
						}
					}
					validation.Start(am.bkj(1513005967));
					{
						bool? t = EntrySynchronous;
					}
					validation.Start(am.bkj(1513005981));
					{
						// The getter returns mEntryFWScale itself, so the field is non-null
						// whenever a is, and the code below can use it.
						IList<int> a = EntryFWScale;
						if (a != null)
						{
							int n = a.Count;
							// A wrong count is reported but the items are still checked. For [2,
							// 0, 3], the count 3 is reported against 2, then 0 is reported as
							// below 1.
							if (n != 2)
							{
								validation.ReportIncorrectNumberOfEntries(2, n);
							}
							try
							{
								// The array wrapper holds this element's context only while the
								// items are read, and finally resets it to null even if a read
								// throws.
								mEntryFWScale.ValidationContext = ValidationContext;
								for (int i = 0; i < n; ++i)
								{
									int item = a[i];
									if (item < 1)
									{
										validation.ReportIncorrectEntryValue(item.ToString());
									}
								}
							}
							finally
							{
								mEntryFWScale.ValidationContext = null;
							}
						}
					}
					validation.Start(am.bkj(1513005935));
					{
						IList<double> a = EntryFWPosition;
						if (a != null)
						{
							int n = a.Count;
							// Same pattern as the scale check, but each position must lie between
							// 0 and 1 inclusive: for [0.5, 1.2], only 1.2 is reported.
							if (n != 2)
							{
								validation.ReportIncorrectNumberOfEntries(2, n);
							}
							try
							{
								mEntryFWPosition.ValidationContext = ValidationContext;
								for (int i = 0; i < n; ++i)
								{
									double item = a[i];
									if (item < 0.0)
									{
										validation.ReportIncorrectEntryValue(item.ToString());
									}
									if (item > 1.0)
									{
										validation.ReportIncorrectEntryValue(item.ToString());
									}
								}
							}
							finally
							{
								mEntryFWPosition.ValidationContext = null;
							}
						}
					}
				}
			}
			catch (Exception exn)
			{
				// An exception from any check is reported against this element instead of
				// propagating from this block.
				validation.ReportException(this, exn);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieActivationElement"]/NDocProperty[@name="EntryStart"]/*' />
		public Element EntryStart
		{
			get
			{
				// A wrapper is cached only once built. If the key is absent or holds another atom
				// type, null is returned and the dictionary is read again on the next get.
				if (mEntryStart == null)
				{
					Atoms.Atom atom = DictAtom[am.bkj(1513012988)];
					Atoms.Atom res = Host.Resolve(atom);
					if (res != null)
					{
						if (res is Atoms.NumAtom)
						{
							// The wrapper is built over atom rather than res, so it holds the
							// dictionary's own value; res only decides which shape applies.
							mEntryStart = new Element(atom, Host);
						}
						else if (res is Atoms.StringAtom)
						{
							mEntryStart = new Element(atom, Host);
						}
						else if (res is Atoms.ArrayAtom)
						{
							// Arrays go through GetArrayElement with the autodetect factory,
							// giving the ArrayElement<Element> form that Validate and the setter
							// test for.
							mEntryStart = GetArrayElement<Element>(am.bkj(1513012988), false, false, false, ElementFactories.AutodetectFactory);
						}
					}
				}
				return mEntryStart;
			}
			set
			{
				// Numbers, strings and any other non-array value share one SetElement call, and
				// only ArrayElement<Element> uses SetArrayElement. Null calls SetElement with no
				// factory or value. The cache takes whatever the helper returns.
				if (value != null && value.Atom is Atoms.NumAtom)
				{
					mEntryStart = SetElement<Element>(am.bkj(1513012988), false, ElementFactories.AutodetectFactory, value);
				}
				else if (value != null && value.Atom is Atoms.StringAtom)
				{
					mEntryStart = SetElement<Element>(am.bkj(1513012988), false, ElementFactories.AutodetectFactory, value);
				}
				else if (value is ArrayElement<Element>)
				{
					mEntryStart = SetArrayElement<Element>(am.bkj(1513012988), false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				}
				else if (value != null)
				{
					mEntryStart = SetElement<Element>(am.bkj(1513012988), false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryStart = SetElement<Element>(am.bkj(1513012988), false, null, null);
				}
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieActivationElement"]/NDocProperty[@name="EntryDuration"]/*' />
		public Element EntryDuration
		{
			get
			{
				// Same lazy lookup and shape rules as EntryStart, on this property's own key.
				if (mEntryDuration == null)
				{
					Atoms.Atom atom = DictAtom[am.bkj(1513006026)];
					Atoms.Atom res = Host.Resolve(atom);
					if (res != null)
					{
						if (res is Atoms.NumAtom)
						{
							mEntryDuration = new Element(atom, Host);
						}
						else if (res is Atoms.StringAtom)
						{
							mEntryDuration = new Element(atom, Host);
						}
						else if (res is Atoms.ArrayAtom)
						{
							mEntryDuration = GetArrayElement<Element>(am.bkj(1513006026), false, false, false, ElementFactories.AutodetectFactory);
						}
					}
				}
				return mEntryDuration;
			}
			set
			{
				// Same dispatch as the EntryStart setter.
				if (value != null && value.Atom is Atoms.NumAtom)
				{
					mEntryDuration = SetElement<Element>(am.bkj(1513006026), false, ElementFactories.AutodetectFactory, value);
				}
				else if (value != null && value.Atom is Atoms.StringAtom)
				{
					mEntryDuration = SetElement<Element>(am.bkj(1513006026), false, ElementFactories.AutodetectFactory, value);
				}
				else if (value is ArrayElement<Element>)
				{
					mEntryDuration = SetArrayElement<Element>(am.bkj(1513006026), false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				}
				else if (value != null)
				{
					mEntryDuration = SetElement<Element>(am.bkj(1513006026), false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryDuration = SetElement<Element>(am.bkj(1513006026), false, null, null);
				}
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieActivationElement"]/NDocProperty[@name="EntryRate"]/*' />
		public double? EntryRate
		{
			get
			{
				// Not cached: GetReal reads the dictionary on each access, so ClearCache has
				// nothing to reset for it.
				return GetReal(am.bkj(1513006021));
			}
			set
			{
				SetReal(am.bkj(1513006021), value);
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieActivationElement"]/NDocProperty[@name="EntryVolume"]/*' />
		public double? EntryVolume
		{
			get
			{
				return GetReal(am.bkj(1513005999));
			}
			set
			{
				SetReal(am.bkj(1513005999), value);
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieActivationElement"]/NDocProperty[@name="EntryShowControls"]/*' />
		public bool? EntryShowControls
		{
			get
			{
				return GetBool(am.bkj(1513006008));
			}
			set
			{
				SetBool(am.bkj(1513006008), value);
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieActivationElement"]/NDocProperty[@name="EntryMode"]/*' />
		public string EntryMode
		{
			get
			{
				return GetName(am.bkj(1513006032));
			}
			set
			{
				SetName(am.bkj(1513006032), value);
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieActivationElement"]/NDocProperty[@name="EntrySynchronous"]/*' />
		public bool? EntrySynchronous
		{
			get
			{
				return GetBool(am.bkj(1513005967));
			}
			set
			{
				SetBool(am.bkj(1513005967), value);
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieActivationElement"]/NDocProperty[@name="EntryFWScale"]/*' />
		public IList<int> EntryFWScale
		{
			get
			{
				// Built on first read, holding number atoms only, and kept until ClearCache runs
				// or the setter replaces it.
				if (mEntryFWScale == null)
				{
					mEntryFWScale = GetAtomicArrayElement<int>(am.bkj(1513005981), false, AtomicTypes.Numbers);
				}
				return mEntryFWScale;
			}
			set
			{
				// The current cached wrapper is passed in along with the new value, and the
				// returned wrapper becomes the new cache.
				mEntryFWScale = SetAtomicArrayElement<int>(am.bkj(1513005981), AtomicTypes.Numbers, mEntryFWScale, value);
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieActivationElement"]/NDocProperty[@name="EntryFWPosition"]/*' />
		public IList<double> EntryFWPosition
		{
			get
			{
				if (mEntryFWPosition == null)
				{
					mEntryFWPosition = GetAtomicArrayElement<double>(am.bkj(1513005935), false, AtomicTypes.Numbers);
				}
				return mEntryFWPosition;
			}
			set
			{
				mEntryFWPosition = SetAtomicArrayElement<double>(am.bkj(1513005935), AtomicTypes.Numbers, mEntryFWPosition, value);
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieActivationElement"]/NDocMethod[@paramscount="0"]/*' />
		public override void ClearCache()
		{
			// Base state is cleared first, then the four cached wrappers, so the next get of
			// EntryStart, EntryDuration, EntryFWScale or EntryFWPosition rebuilds from the
			// dictionary.
			base.ClearCache();
			mEntryStart = null;
			mEntryDuration = null;
			mEntryFWScale = null;
			mEntryFWPosition = null;
		}


		/// <summary>
		/// Lazily built wrapper for EntryStart; null means it is not yet built or the entry could
		/// not be wrapped.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryStart;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryDuration;
		/// <summary>
		/// Validate also reads this field to attach the validation context, relying on EntryFWScale
		/// having filled it first.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryFWScale;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryFWPosition;
		static class CachedFactories
		{
			public static Element.Factory Primary = null;
		}
	}
}
