using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// The User Properties Attributes Element class.
	/// </summary>

	public class UserPropertiesAttributesElement : AttributesElement
	{
		#region Public Elements

		/// <summary>
		/// Create a new empty <see cref="UserPropertiesAttributesElement" />.
		/// </summary>

		public UserPropertiesAttributesElement()
		{
		}

		/// <summary>
		/// Create an <see cref="UserPropertiesAttributesElement" /> from an <see cref="Atoms.Atom" /> and a host.
		/// </summary>

		/// <param name="atom">The Atom.</param>
		/// <param name="host">The iteam host.</param>

		public UserPropertiesAttributesElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Create an <see cref="UserPropertiesAttributesElement" /> from an <see cref="Objects.IndirectObject" />.
		/// </summary>

		/// <param name="obj">The parent object.</param>

		public UserPropertiesAttributesElement(Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Create an <see cref="UserPropertiesAttributesElement" /> from an existing <see cref="Elements.Element" />
		/// to provide a host context.
		/// </summary>

		/// <param name="relation">An existing <see cref="Elements.Element" /> providing a host context.</param>
		/// <param name="options">The creation direct/indirect option.</param>

		public UserPropertiesAttributesElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			else if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region Protected Elements

		/// <summary>
		/// The cached version of the <see cref="EntryP" />.
		/// </summary>

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<UserPropertyElement> mEntryP;

		#endregion

		#region Internal Features

		/// <summary>
		/// Clone the <see cref="UserPropertiesAttributesElement" />. 
		/// </summary>

		/// <returns>A clone of the <see cref="UserPropertiesAttributesElement" />.</returns>

		public override object Clone()
		{
			return Clone<UserPropertiesAttributesElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[]
			{
				am.bkj(1512994265), am.bkj(1512964928),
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

			if (entry == am.bkj(1512994265)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512964928)) version = PDFVersion.PDF10;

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


				// O... required.

				validation.Start(am.bkj(1512994265));
				// A missing O entry is reported only as missing; only a present value that differs
				// from the one expected name is incorrect.
				var o = EntryO;
				if (o == null)
					validation.ReportMissingRequiredEntry();

				// For validation.

				if (o != am.bkj(1513009527) && o != null)
					validation.ReportIncorrectEntryValue(o);


				// P... required.

				validation.Start(am.bkj(1512964928));
				// P is required; when it is present, each non-null user property in it is
				// validated in turn.
				var p = EntryP;
				if (p == null)
					validation.ReportMissingRequiredEntry();
				
				if (p != null)
				{
					var count = p.Count;
					try
					{
						// mEntryP was filled by the EntryP getter above; its context is cleared in
						// the finally block even when an item throws.
						mEntryP.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							var item = p[i];
							if (item != null)
								item.Validate(validation);
						}
					}
					finally
					{
						mEntryP.ValidationContext = null;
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

		#region The P

		/// <summary>
		/// A list of user properties.
		/// </summary>

		public ArrayElement<UserPropertyElement> EntryP
		{
			get 
			{ 
				// The wrapper is cached until ClearCache or the setter replaces it.
				if (mEntryP == null)
					mEntryP = GetArrayElement<UserPropertyElement>(am.bkj(1512964928), false, false, false, null);
				return mEntryP; 
			}
			set 
			{ 
				mEntryP = SetArrayElement<UserPropertyElement>(am.bkj(1512964928), false, false, false, null, value);
			}
		}

		#endregion

		/// <summary>
		/// Clear cached <see cref="Atoms.Atom" /> and <see cref="Elements.Element" /> values.
		/// </summary>

		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached array keeps the next read consistent with the dictionary after
			// the base cache is cleared.
			mEntryP = null;
		}

		#endregion
	}
}
