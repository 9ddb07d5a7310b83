using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

#nullable enable
namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
	/// An attributes element (for links).
	/// </summary>
	public class LinkAttributesElement : AttributesElement
    {
        #region Constructors
        /// <summary>
        /// Construct a new element.
        /// </summary>
        public LinkAttributesElement()
        {
        }

        /// <summary>
        /// Construct a new element by assigning to an existing atom in a sub-object.
        /// </summary>
        /// <param name="atom">Atom to take assignment.</param>
		/// <param name="host">Object that atom is a member of.</param>
        public LinkAttributesElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Construct a new element by assigning to an existing object.
        /// </summary>
        /// <param name="obj">Object to take assignment.</param>
        public LinkAttributesElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Construct a new element and add it to a document.
        /// </summary>
        /// <param name="relation">Element that will host this element.</param>
        /// <param name="options">Creation options.</param>
        public LinkAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host!);
        }
        #endregion

        /// <summary>
        /// Specify that this element must be directly assigned to a dictionary atom. <c>True</c> if the
        /// assignments was valid, otherwise <c>false</c>.
        /// </summary>
        /// <param name="atom">A dictionary atom.</param>
        /// <param name="host">Object that atom is a member of.</param>
        public override bool Assign(Atom? atom, IndirectObject? host)
        {
            // Binding succeeds only when the target atom is a dictionary; any other atom type
            // makes the constructors throw.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>Get the minimum version of PDF required by an entry in this element.</summary>
        /// <param name="entry">Entry name.</param>
        /// <returns>Minimum PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None)
            {
                return v;
            }
            else if (entry == am.bkj(1512997238) || entry == am.bkj(1512988249))
            {
                // These entries are flagged as undocumented instead of being given a numbered PDF
                // version.
                return PDFVersion.AdobeUndocumented;
            }

            return PDFVersion.None;
        }

        /// <summary>Validate any contained object references and all child elements.</summary>
        /// <param name="validation">Element used for validation context.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(am.bkj(1512997238));
                // The values are only read, so a read that throws is caught and reported as an
                // exception for this element.
                var entryID = EntryID;

                validation.Start(am.bkj(1512988249));
                var entryS = EntryS;
            }
            catch (System.Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                // Finish runs even after an early return or an exception, keeping every Start call
                // paired.
                validation.Finish(this);
            }
        }

        /// <summary>
        /// An element's structure element identifier (ID) - Optional;
        /// <para>The field is not inheritable.</para>
		/// </summary>
        public string? EntryID
        {
            get
            {
                return GetString(am.bkj(1512997238));
            }
            set
            {
                SetString(am.bkj(1512997238), value);
            }
        }

        /// <summary>
        /// Used by a consumer when reading this object to identify the attribute owner - Optional;
        /// <para>The field is not inheritable.</para>
		/// </summary>
        /// <remarks>If used it must be /Layout.</remarks>
        public string? EntryS
        {
            get
            {
                return GetName(am.bkj(1512988249));
            }
            set
            {
                SetName(am.bkj(1512988249), value);
            }
        }
    }
}
