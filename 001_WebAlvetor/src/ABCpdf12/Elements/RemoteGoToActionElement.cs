/*
 * Wraps an action dictionary with five parts: a file specification (EntryF), a destination that
 * may be a name, string or destination element (EntryD), a nullable flag (EntryNewWindow), a
 * DestinationElement (EntrySD), and the EntryS name. The element-valued entries are cached in
 * protected fields filled lazily by their getters and cleared by ClearCache. The flag is read
 * straight from the dictionary each time. GetRequiredEntries and Validate together enforce that
 * EntryS, EntryF and EntryD exist, with EntryS limited to one accepted name.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

using WebAlvetor.ABCpdf12;
namespace WebAlvetor.ABCpdf12.Elements
{
#pragma warning disable 1591
	
	public class RemoteGoToActionElement : ActionElement
	{
		public RemoteGoToActionElement()
			: base()
		{
		}
		/// <summary>
		/// Throws ArgumentException when Assign refuses the atom.
		/// </summary>
		public RemoteGoToActionElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882)); 
		}
		public RemoteGoToActionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830)); 
		}
		/// <summary>
		/// Indirect is forced only for the Indirect or Direct options, before Create uses
		/// relation.Host.
		/// </summary>
		public RemoteGoToActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		
		override public object Clone()
		{
			return Element.Clone<RemoteGoToActionElement>(this, Indirect);
		}
		
		/// <summary>
		/// Appends the keys of EntryS, EntryF and EntryD to whatever the base class requires;
		/// AddRange does not filter duplicates.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1512988249), am.bkj(1512980394), am.bkj(1512994389) });
		}
		
		/// <summary>
		/// When the base returns zero, the EntryS, EntryF and EntryD keys map to PDF10, the
		/// EntryNewWindow key to PDF12 and the EntrySD key to PDF20. Any other key stays zero.
		/// </summary>
		override public PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != 0) return version;
			if (entry == am.bkj(1512988249))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512980394))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512994389))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513011178))
			{
				version = PDFVersion.PDF12;
			}
			else if (entry == am.bkj(1513007513))
			{
				version = PDFVersion.PDF20;
			}
			return version;
		}
		
		override public void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				
				validation.Start(am.bkj(1512988249));
				var s = EntryS;
				// A missing EntryS is reported as missing. A present value other than the one
				// accepted name is reported as incorrect, so a single value never produces both
				// reports.
				if (s == null)
				{
					validation.ReportMissingRequiredEntry(); 
				}
				if (s != am.bkj(1512993199) && s != null)
				{
					validation.ReportIncorrectEntryValue(s);  
				}
				
				validation.Start(am.bkj(1512980394));
				var f = EntryF;
				if (f == null)
				{
					validation.ReportMissingRequiredEntry(); 
				}
				if (f != null) f.Validate(validation);
				
				validation.Start(am.bkj(1512994389));
				var d = EntryD;
				if (d == null)
				{
					validation.ReportMissingRequiredEntry(); 
				}
				if (d != null && d.Atom is NameAtom)
				{
					var nameAtomD = ((NameAtom)d.Atom).Text;
				}
				if (d != null && d.Atom is StringAtom)
				{
					var stringAtomD = ((StringAtom)d.Atom).Text;
				}
				// EntryD is validated whatever form it takes; for a name or string it is a plain
				// Element.
				if (d != null) d.Validate(validation);
				
				validation.Start(am.bkj(1513011178));
				var newWindow = EntryNewWindow;
				
				validation.Start(am.bkj(1513007513));
				var sD = EntrySD;
				if (sD != null) sD.Validate(validation);
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryD;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DestinationElement mEntrySD;
		
		public FileSpecificationElement EntryF
		{
			get
			{
				if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set
			{
				mEntryF = SetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		
		public Element EntryD
		{
			get
			{
				// The atom is resolved through Host, so an indirect reference is followed before
				// its type is tested, but the name and string cases wrap the unresolved atom. Any
				// other resolved value becomes a DestinationElement via the autodetect factory. An
				// absent entry leaves the cache null, so every get resolves again.
				if (mEntryD == null)
				{
					var atom = DictAtom[am.bkj(1512994389)];
					var value = Host.Resolve(atom);
					if (value != null)
					{
						if (value is NameAtom)
						{
							mEntryD = new Element(atom, Host);
						}
						else if (value is StringAtom)
						{
							mEntryD = new Element(atom, Host);
						}
						else
						{
							mEntryD = GetElement<DestinationElement>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory);
						}
					}
				}
				return mEntryD;
			}
			set
			{
				// Names and strings are written as plain Elements, and a DestinationElement keeps
				// its type. Any other element is written as is, and null clears the entry with no
				// factory.
				if (value != null && value.Atom is NameAtom)
				{
					mEntryD = SetElement<Element>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);
				}
				else if (value != null && value.Atom is StringAtom)
				{
					mEntryD = SetElement<Element>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);
				}
				else if (value is DestinationElement)
				{
					mEntryD = SetElement<DestinationElement>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value as DestinationElement);
				}
				else if (value != null)
				{
					mEntryD = SetElement<Element>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryD = SetElement<Element>(am.bkj(1512994389), false, null, null);
				}
			}
		}
		
		public bool? EntryNewWindow
		{
			get
			{
				return GetBool(am.bkj(1513011178));
			}
			set
			{
				SetBool(am.bkj(1513011178), value);
			}
		}
		
		public DestinationElement EntrySD
		{
			get
			{
				// Unlike EntryF, this entry is looked up with no factory.
				if (mEntrySD == null) mEntrySD = GetElement<DestinationElement>(am.bkj(1513007513), false, null);
				return mEntrySD;
			}
			set
			{
				mEntrySD = SetElement<DestinationElement>(am.bkj(1513007513), false, null, value);
			}
		}
		
		/// <summary>
		/// Only the three element caches need clearing, since EntryNewWindow is never cached.
		/// </summary>
		override public void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
			mEntryD = null;
			mEntrySD = null;
		}
	}
#pragma warning restore 1591
}
