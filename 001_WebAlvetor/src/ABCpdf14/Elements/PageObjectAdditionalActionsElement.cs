using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// <para>See PDF Reference for full details.</para>
	/// </summary>
	public class PageObjectAdditionalActionsElement : Element
	{
		/// <summary>
		/// Initializes an empty PageObjectAdditionalActionsElement.
		/// </summary>
		public PageObjectAdditionalActionsElement()
		{
		}
		/// <summary>
		/// Initializes a PageObjectAdditionalActionsElement based on an existing <see cref="Atom"/>.
		/// </summary>
		/// <param name="atom"><see cref="Atom"/> to assign.</param>
		/// <param name="host"><see cref="IndirectObject"/> that will contain this element.</param>
		public PageObjectAdditionalActionsElement(Atom atom, IndirectObject host) : this()
		{
			// The constructor throws when the base assignment fails or when the atom is not a
			// dictionary.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(StringTable.Get(1512992882));
			}
		}
		/// <summary>
		/// Initalizes a PageObjectAdditionalActionsElement based on an existing <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj"><see cref="IndirectObject"/> to assign.</param>
		public PageObjectAdditionalActionsElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(StringTable.Get(1512992830));
			}
		}
		/// <summary>
		/// <para>Public constructor.</para>
		/// <para>The new element's container is tied to that of its <i>relation</i>.</para>
		/// </summary>
		/// <param name="relation"><see cref="Element"/> that will contain this element.</param>
		/// <param name="options"><para>Whether the new object will be <see cref="CreationOptions.Indirect"/> or <see cref="CreationOptions.Direct"/>.</para>
		/// <para><see cref="CreationOptions.Default"/>: type based on the properties of the host's container.</para></param>
		public PageObjectAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Options other than Indirect and Direct leave Indirect unchanged.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}
		/// <summary>
		/// <para>Assigns this <see cref="Element"/> to an existing <see cref="Atom"/> with a given parent.</para>
		/// <para>This is useful when using one of the constructors that does not initialize the element.</para>
		/// </summary>
		/// <param name="atom"><see cref="Atom"/> to use.</param>
		/// <param name="host"><see cref="IndirectObject"/> that will contain this element.</param>
		/// <returns></returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first. A non-dictionary atom then makes this return false.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}
		/// <summary>
		/// <para>Makes a deep copy of the element.</para>
		/// <para>The copy will inherit the same indirect/direct options, but will have no <see cref="Atom"/> and no container.</para>
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			return Element.Clone<PageObjectAdditionalActionsElement>(this, Indirect);
		}
		/// <summary>
		/// Determines the minimum PDF version associated with this element.
		/// </summary>
		/// <param name="entry"><see cref="Entries"/> affecting the PDF version.</param>
		/// <returns></returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result;
			// A base result other than None is returned as is. Otherwise the open and close
			// actions raise the minimum to PDF 1.2.
			if ((result = base.GetEntryVersion(entry)) != PDFVersion.None)
			{
				return result;
			}
			// Entries other than these two keep the base result of None.
			if (!(entry == StringTable.Get(1512994265)))
			{
				if (entry == StringTable.Get(1512994742))
				{
					result = PDFVersion.PDF12;
				}
			}
			else
			{
				result = PDFVersion.PDF12;
			}
			return result;
		}
		/// <summary>
		/// Recursively validates this element and all its children.
		/// </summary>
		/// <param name="validation"><see cref="Validation"/> to accumulate the results.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				this.ValidationContext = validation;
				validation.Start(StringTable.Get(1512994265));
				// Reading the action through its getter caches it, and the cached element is the
				// one that gets validated recursively.
				ActionElement entryO = this.EntryO;
				// An absent action is allowed and is not reported.
				if (entryO != null)
				{
					entryO.Validate(validation);
				}
				validation.Start(StringTable.Get(1512994742));
				ActionElement entryC = this.EntryC;
				if (entryC != null)
				{
					entryC.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				// An exception while checking the open action means the close action is not
				// validated.
				validation.ReportException(this, ex);
			}
			finally
			{
				// This runs on every path, so the context is always reset and Finish is always
				// called.
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// <para>An action to be performed when the page is opened.</para>
		/// <para>ValuesAn action element.</para>
		/// </summary>
		public ActionElement EntryO
		{
			get
			{
				if (this.mEntryO == null)
				{
					// The autodetect factory picks the concrete action type from the stored
					// dictionary. The result is cached until ClearCache runs or the setter
					// replaces it.
					this.mEntryO = base.GetElement<ActionElement>(StringTable.Get(1512994265), false, ElementFactories.AutodetectFactory);
				}
				return this.mEntryO;
			}
			set
			{
				// The cache holds the element that SetElement returns, so later reads see the
				// stored value.
				this.mEntryO = base.SetElement<ActionElement>(StringTable.Get(1512994265), false, ElementFactories.AutodetectFactory, value);
			}
		}
		/// <summary>
		/// <para>An action to be performed when the page is closed.</para>
		/// <para>ValuesAn action element.</para>
		/// </summary>
		public ActionElement EntryC
		{
			get
			{
				if (this.mEntryC == null)
				{
					this.mEntryC = base.GetElement<ActionElement>(StringTable.Get(1512994742), false, ElementFactories.AutodetectFactory);
				}
				return this.mEntryC;
			}
			set
			{
				this.mEntryC = base.SetElement<ActionElement>(StringTable.Get(1512994742), false, ElementFactories.AutodetectFactory, value);
			}
		}
		/// <summary>
		/// <para>Explicitly frees up all the memory used by the element's cache.</para>
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping both cached actions makes the next reads rebuild them from the underlying
			// dictionary.
			this.mEntryO = null;
			this.mEntryC = null;
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryO;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryC;
		private static class FactoryHolder
		{
			public static Element.Factory Factory;
		}
	}
}
