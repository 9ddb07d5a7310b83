/*
 * Models an action element that adds a file specification, a destination, a new-window flag and a
 * target element on top of ActionElement. The file specification, destination and target are
 * cached in fields after their first read and reset by ClearCache, while the flag is read fresh
 * each time. The destination is polymorphic: EntryD returns a plain Element for a name or string
 * value and a DestinationElement otherwise, and Validate accepts any of these. Validate also
 * requires the action-type entry to be present and equal to one fixed name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using am=WebAlvetor.ABCpdf11.Operations.Generic;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf11.Elements
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Not useful here")]
	public class EmbeddedGoToActionElement: ActionElement
	{
		#region self

		/// <summary>
		/// Cache for EntryF. It is built through ElementFactories.FileSpecificationFactory, where
		/// the other lazy getters here pass null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryD = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected TargetElement mEntryT = null;

		public EmbeddedGoToActionElement()
		{
		}

		public EmbeddedGoToActionElement(Atom atom, IndirectObject host): this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public EmbeddedGoToActionElement(IndirectObject obj): this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		public EmbeddedGoToActionElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override object Clone()
		{
			return Clone<EmbeddedGoToActionElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Adds the keys read by EntryS, EntryD and EntryT after the base action's required
			// entries.
			entries.AddRange(new string[] {am.bkj(1512988249), am.bkj(1512994389), am.bkj(1512991442)});//elementEntries.S, elementEntries.D, elementEntries.T
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != 0) return ver;

			// All five local keys map to PDF10. Only keys the base leaves at zero reach this
			// table.
			if (entry == am.bkj(1512988249))//elementEntries.S
				ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1512980394))//elementEntries.F
				ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1512994389))//elementEntries.D
				ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513011178))//elementEntries.NewWindow
				ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1512991442))//elementEntries.T
				ver = PDFVersion.PDF10;
			return ver;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512988249));
				// Absence and a wrong value are reported separately. When the value is null, only
				// the missing-entry report fires, because the second test excludes null.
				string obj = EntryS;
				if (obj == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (!(obj == am.bkj(1512993211)) && obj != null)//"GoToE"
				{
					validation.ReportIncorrectEntryValue(obj);
				}
				validation.Start(am.bkj(1512980394));
				FileSpecificationElement oEntryF = EntryF;
				if (oEntryF != null) oEntryF.Validate(validation);
				validation.Start(am.bkj(1512994389));
				Element oEntryD = EntryD;
				// Name and string destinations are recognised by their atom type here. Every
				// destination kind, including these two, is still passed to oEntryD.Validate
				// below.
				if (oEntryD != null && oEntryD.Atom is NameAtom)
				{
					string oEntryDText = ((NameAtom)oEntryD.Atom).Text;
				}
				if (oEntryD != null && oEntryD.Atom is StringAtom)
				{
					string oEntryD_Text = ((StringAtom)oEntryD.Atom).Text;
				}
				if (oEntryD != null)
					oEntryD.Validate(validation);
				validation.Start(am.bkj(1513011178));
				bool? oEntryNewWindow = EntryNewWindow;
				validation.Start(am.bkj(1512991442));
				TargetElement oEntryT = EntryT;
				if (oEntryT != null) oEntryT.Validate(validation);
			}
			catch (Exception e)
			{
				// An exception from any getter stops the walk and is reported against this action.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public FileSpecificationElement EntryF
		{
			get
			{
				if (mEntryF == null)
					mEntryF = GetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory);//elementEntries.F
				return mEntryF;
			}
			set
			{
				mEntryF = SetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory, value);//elementEntries.F
			}
		}

		public Element EntryD
		{
			get
			{
				if (mEntryD == null)
				{
					// The raw atom is kept as stored, while Host.Resolve supplies the resolved
					// value used only to pick the wrapper. For example, a reference whose target
					// is a string yields a plain Element over the reference itself.
					Atom atm = DictAtom[am.bkj(1512994389)];//elementEntries.D
					Atom resolved = Host.Resolve(atm);
					// A resolved value of null leaves the cache null, so the next get repeats the
					// lookup.
					if (resolved != null)
					{
						if (resolved is NameAtom)
							mEntryD = new Element(atm, Host);
						else if (resolved is StringAtom)
							mEntryD = new Element(atm, Host);
						else
							mEntryD = GetElement<DestinationElement>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory);//elementEntries.D
					}
				}
				return mEntryD;
			}
			set
			{
				// Branch order matters. Name and string atoms are tested first, so a
				// DestinationElement whose atom is a name or string is stored as a plain Element.
				// Other DestinationElements keep their own type, any other element uses the
				// autodetect factory, and null is passed with no factory.
				if (value != null && value.Atom is NameAtom)
				{
					mEntryD = SetElement<Element>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);//elementEntries.D
				}
				else
				if (value != null && value.Atom is StringAtom)
				{
					mEntryD = SetElement<Element>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);//elementEntries.D
				}
				else
				if (value is DestinationElement)
				{
					mEntryD = SetElement<DestinationElement>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value as DestinationElement);//elementEntries.D
				}
				else
				if (value != null)
				{
					mEntryD = SetElement<Element>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);//elementEntries.D
				}
				else
				{
					mEntryD = SetElement<Element>(am.bkj(1512994389), false, null, value);//elementEntries.D
				}
			}
		}

		public bool? EntryNewWindow
		{
			get
			{
				return GetBool(am.bkj(1513011178));//elementEntries.NewWindow
			}
			set
			{
				SetBool(am.bkj(1513011178), value);//elementEntries.NewWindow
			}
		}

		public TargetElement EntryT
		{
			get
			{
				// An absent target leaves the cache null and is looked up again on each get.
				if (mEntryT == null)
					mEntryT = GetElement<TargetElement>(am.bkj(1512991442), false, null);//elementEntries.T
				return mEntryT;
			}
			set
			{
				mEntryT = SetElement<TargetElement>(am.bkj(1512991442), false, null, value);//elementEntries.T
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// All three cached entries are dropped so the next reads rebuild them from the
			// dictionary. EntryNewWindow holds no cache.
			mEntryF = null;
			mEntryD = null;
			mEntryT = null;
		}
		#endregion self
	}

}
