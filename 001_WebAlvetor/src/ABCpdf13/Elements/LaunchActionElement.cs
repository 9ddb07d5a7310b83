using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// This element describes a launch action.
	/// </summary>
	/// <remarks>
	/// Defined in PDF32000:2008 (ISO 32000-1:2008), section 12.6.4.5.
	/// </remarks>
	public class LaunchActionElement: ActionElement
	{
		/// <summary>
		/// These fields cache the entry elements; each stays null until its getter reads the
		/// dictionary, and ClearCache resets them.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FileSpecificationElement mEntryF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryWin;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryMac;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryUnix;

		// construction

		/// <summary>
		/// Creates a new element.
		/// </summary>
		public LaunchActionElement(): base()
		{
		}

		/// <summary>
		/// Creates an element of a suitable type from the given atom.
		/// </summary>
		/// <param name="atom">The atom to use as the element's atom.</param>
		/// <param name="host">The element's host.</param>
		public LaunchActionElement(Atom atom, IndirectObject host): this()
		{
			// Assign returns false rather than throwing when the atom does not fit, so the
			// constructor turns that into an exception.
			if (!Assign(atom, host))
				throw new ArgumentException("The atom is not suitable for this element type.");
		}

		/// <summary>
		/// Creates an element of a suitable type from the given indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to use as the element's host.</param>
		public LaunchActionElement(IndirectObject obj): this()
		{
			// A false result from Assign on an indirect object also becomes an ArgumentException.
			if (!Assign(obj))
				throw new ArgumentException("The object is not suitable for this element type.");
		}

		/// <summary>
		/// Creates a new element in the given relation.
		/// </summary>
		/// <param name="relation">The element whose host will define the host to use for this element.</param>
		/// <param name="options">Options determining how the element is created.</param>
		/// <remarks>
		/// <para>
		/// The new element can be created directly within the content stream of its host, or
		/// as a separate indirect object. Furthermore, the properties of this separate indirect
		/// object can be fixed before assignment to the parent relation.
		/// </para>
		/// <para>
		/// For example, if two new annotations A and B are created:
		/// </para>
		/// <list type="bullet|number">
		/// <item><c>CreationOptions.Default</c> results in A and B being created as separate objects
		/// with distinct IDs and generation numbers, ready for fixing and assignment to parent
		/// relations</item>
		/// <item><c>CreationOptions.Direct</c> results in A and B divulging themselves into their
		/// parent object's tree, disconnected from the root PDF. This mechanism is used when
		/// parsing the PDF file.</item>
		/// <item><c>CreationOptions.Indirect</c> results in A and B being created as linked
		/// objects, not divulged within other objects, but sharing the same ID. This results
		/// in the new objects being immediately visible to the rest of the PDF. However, their
		/// generation numbers are still distinct. They can be linked in a parent/child relationship
		/// assigned to a third object's entry within the PDF.</item>
		/// </list>
		/// Changes to direct objects are reflected inside their parent object. 
		/// Changes to objects created by default after these objects have been fixed assigned to 
		/// their parents are not relflected inside their old parent objects.
		/// </remarks>
		public LaunchActionElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			// Only Indirect and Direct change the Indirect flag; Default keeps the value set by
			// the parameterless constructor.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			else if (options == CreationOptions.Direct)
				Indirect = false;
			// The host comes from the relation, so a null relation throws here.
			Create(relation.Host);
		}

		// cloning

		/// <summary>
		/// This method creates a new element of the same class with the same value. 
		/// See <see cref="Element.CloneAs{T}(T, bool)"/>. 
		/// </summary>
		/// <returns>A new clone of the original element.</returns>
		public override object Clone()
		{
			// The clone keeps this element's Indirect setting.
			return Element.Clone<LaunchActionElement>(this, Indirect);
		}

		// element initialization

		/// <summary>
		/// This method is called once, when this Element is created and before it is
		/// fixed in memory or registered with the PDF's cross-reference table. 
		/// This method is not called when an existing Element is parsed from a PDF. 
		/// Its purpose, in general, is to set fixed entries such as the type of an object.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			// The base entries are added first, then S and F are appended; duplicates are not
			// filtered here.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				"S", "F"
			});
		}

		/// <summary>
		/// Describes the PDF version in which this element's entry values are supported. 
		/// </summary>
		/// <param name="entry">The name of the entry.</param>
		/// <remarks>
		/// <para>
		/// In some cases, an element's value might be introduced at one PDF version, and then be deprecated
		/// (see remarks in <see cref="PDFVersion"/>), or removed entirely in a later version. 
		/// The returned value accounts for all this.
		/// </para>
		/// </remarks>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A non-zero base answer wins over the entries listed below.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != 0)
				return ret;
			// Win, Mac and Unix carry the PDF 2.0 deprecated flag combined with PDF 1.0; NewWindow
			// starts at PDF 1.2.
			if (entry == "S")
				ret = PDFVersion.PDF10;
			else if (entry == "F")
				ret = PDFVersion.PDF10;
			else if (entry == "Win")
				ret = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			else if (entry == "Mac")
				ret = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			else if (entry == "Unix")
				ret = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			else if (entry == "NewWindow")
				ret = PDFVersion.PDF12;
			// An unknown entry name falls through with zero, the same value the base class uses to
			// mean it did not recognise the entry.
			return ret;
		}

		/// <summary>
		/// Immediately before this Element is fixed in memory, it is audited to determine it has been
		/// correctly initialized and is in full working order. For speed, only important 
		/// things that can be initialized from outside ABCpdf.NET are normally checked.
		/// </summary>
		/// <param name="validation">The context for this operation.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// A false result from Start skips all checks; the finally block still calls
				// Finish.
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;

				validation.Start("S");
				string _S = EntryS;
				if (_S == null)
					validation.ReportMissingRequiredEntry();
				// S must be exactly Launch; a missing value is reported once as missing and not
				// also as incorrect.
				if (_S != "Launch" && _S != null)
					validation.ReportIncorrectEntryValue(_S);

				validation.Start("F");
				FileSpecificationElement _F = EntryF;
				// F is required on creation but is not reported as missing here; it is checked
				// only when present.
				if (_F != null)
					_F.Validate(validation);

				validation.Start("Win");
				Element _Win = EntryWin;
				if (_Win != null)
					_Win.Validate(validation);

				validation.Start("Mac");
				Element _Mac = EntryMac;
				// Mac and Unix are only marked as seen, not validated in depth, and only while a
				// validation context is set.
				if (_Mac != null)
					if (ValidationContext != null)
						ValidationContext.Seen(_Mac.Ref);

				validation.Start("Unix");
				Element _Unix = EntryUnix;
				if (_Unix != null)
					if (ValidationContext != null)
						ValidationContext.Seen(_Unix.Ref);

				validation.Start("NewWindow");
				// Reading NewWindow is enough to raise any parse error inside this try, where it
				// is reported rather than thrown.
				bool? _NewWindow = EntryNewWindow;
			}
			catch (Exception ex)
			{
				// Exceptions during checking are recorded against this element rather than passed
				// to the caller.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// entries

		/// <summary>
		/// Gets or sets the file to be launched.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>F</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <see cref="FileSpecificationElement"/>.
		/// </para>
		/// </remarks>
		public FileSpecificationElement EntryF
		{
			get
			{
				// A null cache means the entry is read again on each get until it exists, so an
				// absent F costs a lookup every time.
				if (mEntryF == null)
					mEntryF = base.GetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			// The setter caches whatever SetElement returns, so the cache follows the stored
			// element and not necessarily the object passed in.
			set {mEntryF = SetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory, value);}
		}

		/// <summary>
		/// Gets or sets the Windows-specific launch parameters.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>Win</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is an <see cref="Element"/>.
		/// </para>
		/// </remarks>
		public Element EntryWin
		{
			get
			{
				// Like F, Win is cached only once it is found.
				if (mEntryWin == null)
					mEntryWin = base.GetElement<Element>("Win", false, null);
				return mEntryWin;
			}
			set {mEntryWin = SetElement<Element>("Win", false, null, value);}
		}

		/// <summary>
		/// Gets or sets the Mac OS-specific launch parameters.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>Mac</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is an <see cref="Element"/>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Scope = "member", Target = "WebAlvetor.ABCpdf13.Elements.LaunchActionElement.set_EntryMac(WebAlvetor.ABCpdf13.Elements.Element)")]
		public Element EntryMac
		{
			get
			{
				// Mac is cached the same way as Win.
				if (mEntryMac == null)
					mEntryMac = base.GetElement<Element>("Mac", false, null);
				return mEntryMac;
			}
			set {mEntryMac = SetElement<Element>("Mac", false, null, value);}
		}

		/// <summary>
		/// Gets or sets the UNIX-specific launch parameters.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>Unix</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is an <see cref="Element"/>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Scope = "member", Target = "WebAlvetor.ABCpdf13.Elements.LaunchActionElement.set_EntryUnix(WebAlvetor.ABCpdf13.Elements.Element)")]
		public Element EntryUnix
		{
			get
			{
				// Unix is cached the same way as Win.
				if (mEntryUnix == null)
					mEntryUnix = base.GetElement<Element>("Unix", false, null);
				return mEntryUnix;
			}
			set {mEntryUnix = SetElement<Element>("Unix", false, null, value);}
		}

		/// <summary>
		/// Gets or sets whether the launched document opens in a new window.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>NewWindow</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>bool</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public bool? EntryNewWindow
		{
			// NewWindow is not cached; each get reads the dictionary and returns null when the
			// entry is absent.
			get {return GetBool("NewWindow");}
			set {SetBool("NewWindow", value);}
		}

		// cache management

		/// <summary>
		/// Clears any cached values of any properties of this element.
		/// </summary>
		/// <remarks>
		/// Properties do not follow their objects' cache management rules.
		/// They always cache values for performance reasons. For example, typed
		/// properties applied to <c>Name</c> or <c>Num</c> elements will cache
		/// their value forever. In general, it is not necessary to call 
		/// this method.
		/// </remarks>
		public override void ClearCache()
		{
			// Only the element-typed entries are cached; NewWindow is read directly and needs no
			// reset.
			base.ClearCache();
			mEntryF = null;
			mEntryWin = null;
			mEntryMac = null;
			mEntryUnix = null;
		}
	}
}
