using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// The User Property Element class.
	/// </summary>

	public class UserPropertyElement : Element
	{
		#region Public Elements

		/// <summary>
		/// Create a new empty <see cref="UserPropertyElement" />.
		/// </summary>

		public UserPropertyElement()
		{
		}

		/// <summary>
		/// Create an <see cref="UserPropertyElement" /> from an <see cref="Atoms.Atom" /> and a host.
		/// </summary>

		/// <param name="atom">The Atom.</param>
		/// <param name="host">The iteam host.</param>

		public UserPropertyElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Create an <see cref="UserPropertyElement" /> from an <see cref="Objects.IndirectObject" />.
		/// </summary>

		/// <param name="obj">The parent object.</param>

		public UserPropertyElement(Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Create an <see cref="UserPropertyElement" /> from an existing <see cref="Elements.Element" />
		/// to provide a host context.
		/// </summary>

		/// <param name="relation">An existing <see cref="Elements.Element" /> providing a host context.</param>
		/// <param name="options">The creation direct/indirect option.</param>

		public UserPropertyElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			else if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assign an <see cref="Atoms.Atom" /> and host to the <see cref="UserPropertyElement" />.
		/// </summary>

		/// <param name="atom">The <see cref="Atoms.Atom" /> to assign.</param>
		/// <param name="host">The host or null.</param>

		/// <returns>True if assigned.</returns>

		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// Only a dictionary atom is accepted, so any other atom makes the constructors throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		#endregion

		#region Protected Elements

		/// <summary>
		/// The cached version of the <see cref="EntryV" />.
		/// </summary>

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryV;

		#endregion

		#region Internal Features

		/// <summary>
		/// Clone the <see cref="UserPropertyElement" />. 
		/// </summary>

		/// <returns>A clone of the <see cref="UserPropertyElement" />.</returns>

		public override object Clone()
		{
			return Clone<UserPropertyElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[]
			{
				am.bkj(1512993842), am.bkj(1512991402),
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

			if (entry == am.bkj(1512993842)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512991402)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512980394)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512991810)) version = PDFVersion.PDF10;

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


				// N... required.

				validation.Start(am.bkj(1512993842));
				if (EntryN == null)
					validation.ReportMissingRequiredEntry();


				// V... required.

				validation.Start(am.bkj(1512991402));
				var v = EntryV;
				if (v == null)
					validation.ReportMissingRequiredEntry();

				// Seen...

				if (v != null && ValidationContext != null)
					ValidationContext.Seen(v.Ref);
				
				// F...

				validation.Start(am.bkj(1512980394));
				// F and H are optional; each is only read, so a value of the wrong type shows up
				// as an exception that the catch reports.
				var f = EntryF;
				
				// H...

				validation.Start(am.bkj(1512991810));
				var h = EntryH;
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

		#region The N

		/// <summary>
		/// A text string defining the human-readable name of this
		/// property item.
		/// </summary>

		public string EntryN
		{
			get { return GetString(am.bkj(1512993842)); }
			set { SetString(am.bkj(1512993842), value); }
		}

		#endregion

		#region The V

		/// <summary>
		/// A multiplexed entry.
		/// </summary>

		public Element EntryV
		{
			get 
			{ 
				if (mEntryV == null)
					mEntryV = GetElement<Element>(am.bkj(1512991402), false, null);
				return mEntryV; 
			}
			set 
			{ 
				mEntryV = SetElement<Element>(am.bkj(1512991402), false, null, value);
			}
		}

		#endregion

		#region The F

		/// <summary>
		/// A text string to be used in formatting the value of this
		/// property for display.
		/// </summary>

		public string EntryF
		{
			get { return GetString(am.bkj(1512980394)); }
			set { SetString(am.bkj(1512980394), value); }
		}

		#endregion

		#region The H

		/// <summary>
		/// A boolean value indicating whether this property should
		/// be hidden from the user by a conforming reader.
		/// </summary>

		public bool? EntryH
		{
			get { return GetBool(am.bkj(1512991810)); }
			set { SetBool(am.bkj(1512991810), value); }
		}

		#endregion

		/// <summary>
		/// Clear cached <see cref="Atoms.Atom" /> and <see cref="Elements.Element" /> values.
		/// </summary>

		public override void ClearCache()
		{
			base.ClearCache();
			// Only V has a cache here; the string and bool entries are read afresh on every
			// access.
			mEntryV = null;
		}

		#endregion
	}
}
