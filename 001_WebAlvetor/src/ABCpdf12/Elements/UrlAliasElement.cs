using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// The URL Alias Element class.
	/// </summary>
	public class UrlAliasElement : Element
	{
		#region Public Elements

		/// <summary>
		/// Create a new empty <see cref="UrlAliasElement" />.
		/// </summary>

		public UrlAliasElement()
		{
		}

		/// <summary>
		/// Create an <see cref="UrlAliasElement" /> from an <see cref="Atoms.Atom" /> and a host.
		/// </summary>

		/// <param name="atom">The Atom.</param>
		/// <param name="host">The iteam host.</param>

		public UrlAliasElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Create an <see cref="UrlAliasElement" /> from an <see cref="Objects.IndirectObject" />.
		/// </summary>

		/// <param name="obj">The parent object.</param>

		public UrlAliasElement(Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Create an <see cref="UrlAliasElement" /> from an existing <see cref="Elements.Element" />
		/// to provide a host context.
		/// </summary>

		/// <param name="relation">An existing <see cref="Elements.Element" /> providing a host context.</param>
		/// <param name="options">The creation direct/indirect option.</param>

		public UrlAliasElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			else if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assign an <see cref="Atoms.Atom" /> and host to the <see cref="UrlAliasElement" />.
		/// </summary>

		/// <param name="atom">The <see cref="Atoms.Atom" /> to assign.</param>
		/// <param name="host">The host or null.</param>

		/// <returns>True if assigned.</returns>

		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// Only a dictionary atom is accepted, so Assign with an array or scalar atom returns
			// false and the constructors throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		#endregion

		#region Protected Elements

		/// <summary>
		/// The cached version of the <see cref="EntryC" />.
		/// </summary>

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryC;

		#endregion

		#region Internal Features

		/// <summary>
		/// Clone the <see cref="UrlAliasElement" />. 
		/// </summary>

		/// <returns>A clone of the <see cref="UrlAliasElement" />.</returns>

		public override object Clone()
		{
			return Clone<UrlAliasElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[]
			{
				am.bkj(1512994349),
			});
		}

		/// <summary>
		/// Get the version of PDF at which the entry was introduced.
		/// </summary>

		/// <param name="entry">The entry name.</param>

		/// <returns>The version.</returns>

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
				return version;

			if (entry == am.bkj(1512994349)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512994742)) version = PDFVersion.PDF10;

			return version;
		}

		/// <summary>
		/// Validate the <see cref="Elements.Element" />.
		/// </summary>
		/// <param name="validation">The validation object.</param>

		public override void Validate(Elements.Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;


				// U... required.

				validation.Start(am.bkj(1512994349));
				if (EntryU == null)
					validation.ReportMissingRequiredEntry();


				// C...

				validation.Start(am.bkj(1512994742));
				// The getter fills mEntryC, so the guarded block below can use the field directly;
				// reading the field before the getter would give null.
				var c = EntryC;
				if (c != null)
				{
					var count = c.Count;
					try
					{
						// The array shares this element's context while its items are read, and
						// the finally block clears it even if an item throws.
						mEntryC.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							var element = c[i];
							// Null items are skipped here, so a slot that cannot be turned into an
							// element is not validated.
							if (element != null)
								element.Validate(validation);
						}
					}
					finally
					{
						mEntryC.ValidationContext = null;
					}
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Public Features

		#region The URL

		/// <summary>
		/// The URL.
		/// </summary>

		public string EntryU
		{
			get { return GetString(am.bkj(1512994349)); }
			set { SetString(am.bkj(1512994349), value); }
		}

		#endregion

		#region The C

		/// <summary>
		/// An array of elements.
		/// </summary>

		public ArrayElement<Element> EntryC
		{
			get 
			{ 
				// The array is read once and cached until ClearCache runs; the AutodetectFactory
				// picks each item's element type.
				if (mEntryC == null)
					mEntryC = GetArrayElement<Element>(am.bkj(1512994742), false, false, false, ElementFactories.AutodetectFactory);
				return mEntryC; 
			}
			set 
			{ 
				// The cache holds whatever SetArrayElement returns, so it matches the stored entry
				// and not necessarily the value passed in.
				mEntryC = SetArrayElement<Element>(am.bkj(1512994742), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		#endregion

		/// <summary>
		/// Clear cached <see cref="Atoms.Atom" /> and <see cref="Elements.Element" /> values.
		/// </summary>

		public override void ClearCache()
		{
			base.ClearCache();
			// The cached array must be dropped along with the base cache, or the next read would
			// still return the old wrapper.
			mEntryC = null;
		}

		#endregion
	}
}
