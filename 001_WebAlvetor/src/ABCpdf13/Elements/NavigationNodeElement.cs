using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Resources;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;


namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// A PDF navigation node.
	/// </summary>
	public class NavigationNodeElement : Element
	{
		#region Constructors

		/// <summary>
		/// Creates a new instance of an element from an atom at the given host.  The
		/// atom must be resolved.
		/// </summary>
		/// <param name="atom">The element's atom</param>
		/// <param name="host">The element's host</param>
		/// <exception cref="System.ArgumentException">The atom is not appropriate for this type of element</exception>
		/// <exception cref="System.NullReferenceException">The host is unresolved</exception>
		public NavigationNodeElement(Atom atom, IndirectObject host) : this()
		{
			// A false result from Assign, for example when the atom is not a dictionary, becomes
			// an ArgumentException.
			if (!Assign(atom, host))
				throw new ArgumentException(DecrypterInternal.bkj(1512992882));
		}

		/// <summary>
		/// Creates a new instance of an element from the atom of an existing indirect
		/// dictionary object.
		/// </summary>
		/// <param name="obj">The object whose atom will form the new element</param>
		/// <exception cref="System.ArgumentException">The atom is not appropriate for this type of element</exception>
		/// <exception cref="System.NullReferenceException">The host is unresolved</exception>
		public NavigationNodeElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(DecrypterInternal.bkj(1512992830));
		}

		/// <summary>
		/// Creates a new instance of an element with the given host.
		/// </summary>
		/// <param name="relation">The object that will own the new element</param>
		/// <param name="options">Optional creation options</param>
		public NavigationNodeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Direct or indirect is chosen before Create; with Default, Indirect keeps whatever
			// value the base class gives it.
			Create(relation.Host);
		}

		/// <summary>
		/// Creates a new instance of an element.
		/// </summary>
		public NavigationNodeElement()
		{
		}

		#endregion //Constructors

		#region Methods

		/// <summary>
		/// Assigns an atom to this element.
		/// </summary>
		/// <param name="atom">The atom to assign</param>
		/// <param name="host">The element's host</param>
		/// <returns>True if the atom is valid for this element</returns>
		/// <exception cref="System.NullReferenceException">The host is unresolved</exception>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only dictionary atoms are accepted, after the base assignment succeeds.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}

		/// <summary>
		/// Returns a copy of this element.  The source element's host contains the
		/// new element's host so indirect elements can only be cloned within the
		/// same host.  Use Create and SetElement to copy across hosts.
		/// </summary>
		public override object Clone()
		{
			return Clone<NavigationNodeElement>(this, Indirect);
		}

		#endregion //Methods

		#region Version

		/// <summary>
		/// Gets the minimum version of the entry.
		/// </summary>
		/// <param name="entry">The entry's key</param>
		/// <returns>The minimum effected version of the entry</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;

			// Every entry of this node is reported as PDF 1.0 unless the base class already gives
			// it a version.
			if (entry == DecrypterInternal.bkj(1512978064)) return PDFVersion.PDF10;
			if (entry == DecrypterInternal.bkj(1513011822)) return PDFVersion.PDF10;
			if (entry == DecrypterInternal.bkj(1513008478)) return PDFVersion.PDF10;
			if (entry == DecrypterInternal.bkj(1512993277)) return PDFVersion.PDF10;
			if (entry == DecrypterInternal.bkj(1512997266)) return PDFVersion.PDF10;
			if (entry == DecrypterInternal.bkj(1513007011)) return PDFVersion.PDF10;
			return PDFVersion.None;
		}

		///<summary>
		/// Validates this element.
		///</summary>
		///<param name="validation">The validation context</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// A false result skips validation. This matters because Next and Prev can link
				// nodes in a cycle, and the walk recurses through both.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(DecrypterInternal.bkj(1512978064)); //Type
				string type = EntryType;
				// Type may be absent; if it is present it must equal the one fixed name.
				if (type != DecrypterInternal.bkj(1513012335) && type != null) validation.ReportIncorrectEntryValue(type);

				validation.Start(DecrypterInternal.bkj(1513011822)); //NA
				ActionElement na = EntryNA;
				// NA and PA are built by the autodetect factory, so each action is checked as
				// whatever type was detected.
				if (na != null)
					na.Validate(validation);

				validation.Start(DecrypterInternal.bkj(1513008478)); //PA
				ActionElement pa = EntryPA;
				if (pa != null)
					pa.Validate(validation);

				validation.Start(DecrypterInternal.bkj(1512993277)); //Next
				Element next = EntryNext;
				// Next and Prev are validated recursively, and the visited-element check in Start
				// is what ends that walk.
				if (next != null)
					next.Validate(validation);

				validation.Start(DecrypterInternal.bkj(1512997266)); //Prev
				Element prev = EntryPrev;
				if (prev != null)
					prev.Validate(validation);

				validation.Start(DecrypterInternal.bkj(1513007011)); //Dur
				// Reading Dur forces GetReal to run, so a value that cannot be read throws here
				// and is reported by the catch block. An absent Dur gives null, and ToString on a
				// null double? returns an empty string without throwing.
				EntryDur.ToString();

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

		#endregion //Version

		#region Entries

		/// <summary>
		/// (Optional; PDF 1.6) The name of the datatype of this object...
		/// </summary>
		public string EntryType { get { return GetName(DecrypterInternal.bkj(1512978064)); } set { SetName(DecrypterInternal.bkj(1512978064), value); } }

		/// <summary>
		/// (Optional; PDF 1.6) The next action to be performed when the presentation is in the Fullscreen page mode and has auto-forwarded to the next node without a user action...
		/// </summary>
		public ActionElement EntryNA { get { if (mEntryNA == null) mEntryNA = GetElement<ActionElement>(DecrypterInternal.bkj(1513011822), false, ElementFactories.AutodetectFactory); return mEntryNA; } set { mEntryNA = SetElement<ActionElement>(DecrypterInternal.bkj(1513011822), false, ElementFactories.AutodetectFactory, value); } }

		/// <summary>
		/// (Optional; PDF 1.6) The previous action to be performed when the presentation is in the Fullscreen page mode and has auto-forwarded to the node without a user action...
		/// </summary>
		public ActionElement EntryPA { get { if (mEntryPA == null) mEntryPA = GetElement<ActionElement>(DecrypterInternal.bkj(1513008478), false, ElementFactories.AutodetectFactory); return mEntryPA; } set { mEntryPA = SetElement<ActionElement>(DecrypterInternal.bkj(1513008478), false, ElementFactories.AutodetectFactory, value); } }

		/// <summary>
		/// (Optional) The relationship of this node to the next node in the navigation sequence.
		/// </summary>
		public NavigationNodeElement EntryNext { get { if (mEntryNext == null) mEntryNext = GetElement<NavigationNodeElement>(DecrypterInternal.bkj(1512993277), false, null); return mEntryNext; } set { mEntryNext = SetElement<NavigationNodeElement>(DecrypterInternal.bkj(1512993277), false, null, value); } }

		/// <summary>
		/// (Optional) The relationship of this node to the previous node in the navigation sequence.
		/// </summary>
		public NavigationNodeElement EntryPrev { get { if (mEntryPrev == null) mEntryPrev = GetElement<NavigationNodeElement>(DecrypterInternal.bkj(1512997266), false, null); return mEntryPrev; } set { mEntryPrev = SetElement<NavigationNodeElement>(DecrypterInternal.bkj(1512997266), false, null, value); } }

		/// <summary>
		/// Gets/sets the duration in seconds that a node should be displayed before the presentation automatically advances to the next node...
		/// </summary>
		public double? EntryDur { get { return GetReal(DecrypterInternal.bkj(1513007011)); } set { SetReal(DecrypterInternal.bkj(1513007011), value); } }

		#endregion //Entries

		#region Internal

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryNA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryPA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NavigationNodeElement mEntryNext;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NavigationNodeElement mEntryPrev;

		/// <summary>
		/// The four cached wrappers are cleared so later access reads the dictionary again instead
		/// of using stale objects.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryNA = null;
			mEntryPA = null;
			mEntryNext = null;
			mEntryPrev = null;
		}

		#endregion //Internal

	}

}
