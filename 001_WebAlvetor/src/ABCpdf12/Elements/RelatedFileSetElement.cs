/*
 * Wraps a dictionary holding five arrays, exposed as EntryF, EntryUF, EntryDOS, EntryMac and
 * EntryUnix, whose items are built through ElementFactories.RelatedFileSetFactory. Each getter
 * reads its array from the host dictionary on first access and caches it in a matching protected
 * field. The field keeps that value until a setter replaces it or ClearCache drops it. Validate
 * walks the five arrays in a fixed order, lending the current Validation to each cached array
 * while its items are checked. GetEntryVersion maps each of the five keys to the version flags it
 * needs.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

using WebAlvetor.ABCpdf12;
namespace WebAlvetor.ABCpdf12.Elements
{
#pragma warning disable 1591
	
	public class RelatedFileSetElement : Element
	{
		public RelatedFileSetElement()
			: base()
		{
		}
		/// <summary>
		/// Binds to an existing atom inside host. If Assign rejects it, for example because the
		/// atom is not a dictionary, construction fails with ArgumentException rather than leaving
		/// an unbound element.
		/// </summary>
		public RelatedFileSetElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882)); 
		}
		/// <summary>
		/// Binds to a whole indirect object; a false result from Assign becomes an
		/// ArgumentException.
		/// </summary>
		public RelatedFileSetElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830)); 
		}
		/// <summary>
		/// Creates new content in the same host as relation. Default leaves Indirect as the
		/// parameterless constructor set it, while Indirect or Direct force it before Create runs.
		/// A null relation throws NullReferenceException when Host is read.
		/// </summary>
		public RelatedFileSetElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		
		/// <summary>
		/// The base binding must succeed and the bound atom must be a DictAtom. The &amp;&amp;
		/// short-circuits, so Atom is only tested after a successful base Assign.
		/// </summary>
		override public bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		
		/// <summary>
		/// Cache for EntryF; while it is null the getter consults the dictionary again.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryUF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryDOS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryMac;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryUnix;
		
		override public object Clone()
		{
			return Element.Clone<RelatedFileSetElement>(this, Indirect);
		}
		
		/// <summary>
		/// The base class answers first, and only a zero result falls through to the five keys of
		/// this type. For example, the EntryUF key yields PDF17, while the EntryDOS, EntryMac and
		/// EntryUnix keys yield PDF13 combined with the obsolescent and deprecated flags. Any other
		/// key returns zero.
		/// </summary>
		override public PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != 0) return version;
			if (entry == am.bkj(1512980394))
			{
				version = PDFVersion.PDF13;
			}
			else if (entry == am.bkj(1512980445))
			{
				version = PDFVersion.PDF17;
			}
			else if (entry == am.bkj(1512980386))
			{
				version = PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
			}
			else if (entry == am.bkj(1512980408))
			{
				version = PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
			}
			else if (entry == am.bkj(1512980406))
			{
				version = PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
			}
			return version;
		}
		
		override public void Validate(Validation validation)
		{
			try
			{
				// Even when Start refuses this element and returns early, the finally block still
				// runs Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Held for the duration of the entry checks; the finally block resets it to null.
				ValidationContext = validation;
				
				validation.Start(am.bkj(1512980394));
				var arrayF = EntryF;
				if (arrayF != null)
				{
					var coutF = arrayF.Count;
					try
					{
						// The field is non-null here because reading EntryF just filled it. The
						// context is lent to the array only while its items are validated, and it
						// is cleared in finally even if an item throws.
						mEntryF.ValidationContext = ValidationContext;
						for (var i = 0; i < coutF; ++i)
						{
							var item = arrayF[i];
							// Null items are skipped rather than reported.
							if (item != null) item.Validate(validation);
						}
					}
					finally
					{
						mEntryF.ValidationContext = null;
					}
				}
				
				// The remaining four arrays follow the same pattern as EntryF, each under its own
				// key and its own cached field.
				validation.Start(am.bkj(1512980445));
				var arrayUF = EntryUF;
				if (arrayUF != null)
				{
					var coutUF = arrayUF.Count;
					try
					{
						mEntryUF.ValidationContext = ValidationContext;
						for (var i = 0; i < coutUF; ++i)
						{
							var item = arrayUF[i];
							if (item != null) item.Validate(validation);
						}
					}
					finally
					{
						mEntryUF.ValidationContext = null;
					}
				}
				
				validation.Start(am.bkj(1512980386));
				var arrayDOS = EntryDOS;
				if (arrayDOS != null)
				{
					var coutDOS = arrayDOS.Count;
					try
					{
						mEntryDOS.ValidationContext = ValidationContext;
						for (var i = 0; i < coutDOS; ++i)
						{
							var item = arrayDOS[i];
							if (item != null) item.Validate(validation);
						}
					}
					finally
					{
						mEntryDOS.ValidationContext = null;
					}
				}
				
				validation.Start(am.bkj(1512980408));
				var arrayMac = EntryMac;
				if (arrayMac != null)
				{
					var coutMac = arrayMac.Count;
					try
					{
						mEntryMac.ValidationContext = ValidationContext;
						for (var i = 0; i < coutMac; ++i)
						{
							var item = arrayMac[i];
							if (item != null) item.Validate(validation);
						}
					}
					finally
					{
						mEntryMac.ValidationContext = null;
					}
				}
				
				validation.Start(am.bkj(1512980406));
				var arrayUnix = EntryUnix;
				if (arrayUnix != null)
				{
					var coutUnix = arrayUnix.Count;
					try
					{
						mEntryUnix.ValidationContext = ValidationContext;
						for (var i = 0; i < coutUnix; ++i)
						{
							var item = arrayUnix[i];
							if (item != null) item.Validate(validation);
						}
					}
					finally
					{
						mEntryUnix.ValidationContext = null;
					}
				}
			}
			catch (Exception e)
			{
				// Any exception from reading or validating an entry is reported against this
				// element instead of propagating out of Validate.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		public ArrayElement<Element> EntryF
		{
			get
			{
				// Reads and caches the array under this key. If GetArrayElement yields null, the
				// cache stays null and the dictionary is read again on the next access.
				if (mEntryF == null) mEntryF = GetArrayElement<Element>(am.bkj(1512980394), false, false, false, ElementFactories.RelatedFileSetFactory);
				return mEntryF;
			}
			set
			{
				// The cache takes whatever SetArrayElement returns, keeping it in step with what
				// was written.
				mEntryF = SetArrayElement<Element>(am.bkj(1512980394), false, false, false, ElementFactories.RelatedFileSetFactory, value);
			}
		}
		
		public ArrayElement<Element> EntryUF
		{
			get
			{
				if (mEntryUF == null) mEntryUF = GetArrayElement<Element>(am.bkj(1512980445), false, false, false, ElementFactories.RelatedFileSetFactory);
				return mEntryUF;
			}
			set
			{
				mEntryUF = SetArrayElement<Element>(am.bkj(1512980445), false, false, false, ElementFactories.RelatedFileSetFactory, value);
			}
		}
		
		public ArrayElement<Element> EntryDOS
		{
			get
			{
				if (mEntryDOS == null) mEntryDOS = GetArrayElement<Element>(am.bkj(1512980386), false, false, false, ElementFactories.RelatedFileSetFactory);
				return mEntryDOS;
			}
			set
			{
				mEntryDOS = SetArrayElement<Element>(am.bkj(1512980386), false, false, false, ElementFactories.RelatedFileSetFactory, value);
			}
		}
		
		public ArrayElement<Element> EntryMac
		{
			get
			{
				if (mEntryMac == null) mEntryMac = GetArrayElement<Element>(am.bkj(1512980408), false, false, false, ElementFactories.RelatedFileSetFactory);
				return mEntryMac;
			}
			set
			{
				mEntryMac = SetArrayElement<Element>(am.bkj(1512980408), false, false, false, ElementFactories.RelatedFileSetFactory, value);
			}
		}
		
		public ArrayElement<Element> EntryUnix
		{
			get
			{
				if (mEntryUnix == null) mEntryUnix = GetArrayElement<Element>(am.bkj(1512980406), false, false, false, ElementFactories.RelatedFileSetFactory);
				return mEntryUnix;
			}
			set
			{
				mEntryUnix = SetArrayElement<Element>(am.bkj(1512980406), false, false, false, ElementFactories.RelatedFileSetFactory, value);
			}
		}
		
		/// <summary>
		/// Drops all five cached arrays after the base cache, so the next getter call rebuilds each
		/// from the dictionary.
		/// </summary>
		override public void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
			mEntryUF = null;
			mEntryDOS = null;
			mEntryMac = null;
			mEntryUnix = null;
		}
	}
#pragma warning restore 1591
}
