using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

#nullable enable
namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A Mac OS file information element for Macintosh file attachment annotations. This element stores information about an attached file on a Macintosh system.
	/// </summary>
	public class MacOSFileInformationElement : Element
    {
        #region Constructors
        /// <summary>
        /// Construct a new element.
        /// </summary>
        public MacOSFileInformationElement()
        {
        }

        /// <summary>
        /// Construct a new element by assigning to an existing atom in a sub-object.
        /// </summary>
        /// <param name="atom">Atom to take assignment.</param>
		/// <param name="host">Object that atom is a member of.</param>
        public MacOSFileInformationElement(Atom atom, IndirectObject host) : this()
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
        public MacOSFileInformationElement(IndirectObject obj) : this()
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
        public MacOSFileInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
            // Only a dictionary atom is accepted as the element's target.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>Clone this element.</summary>
        public override object Clone()
        {
            return Element.Clone<MacOSFileInformationElement>(this, Indirect);
        }

        /// <summary>Get the minimum version of PDF required by an entry in this element.</summary>
        /// <param name="entry">Entry name.</param>
        /// <returns>Minimum PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None)
            {
                // Every entry here, including base entries, is marked deprecated in PDF 2.0 by
                // OR-ing in the flag.
                return v | PDFVersion.PDF20Deprecated;
            }

            // Subtype and Creator are read as numbers; their meaning is not checked here.
            if (entry == am.bkj(1512964490)) v = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
            else if (entry == am.bkj(1513011538)) v = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
            else if (entry == am.bkj(1513008394)) v = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;

            return v;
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

                validation.Start(am.bkj(1512964490));
                var entrySubtype = EntrySubtype;

                validation.Start(am.bkj(1513011538));
                var entryCreator = EntryCreator;

                validation.Start(am.bkj(1513008394));
                var entryResFork = EntryResFork;
                if (entryResFork != null)
                {
                    // This stream must be referenced indirectly, and a direct stream is reported.
                    // The context is non-null here because it was set just above.
                    if (entryResFork.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    entryResFork.Validate(validation);
                }
            }
            catch (System.Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// File type information (Subtype) - Optional; PDF 1.0
		/// </summary>

        public int? EntrySubtype
        {
            get
            {
                return GetNum(am.bkj(1512964490));
            }
            set
            {
                SetNum(am.bkj(1512964490), value);
            }
        }

        /// <summary>
        /// File creator information (Creator) - Optional; PDF 1.0
		/// </summary>

        public int? EntryCreator
        {
            get
            {
                return GetNum(am.bkj(1513011538));
            }
            set
            {
                SetNum(am.bkj(1513011538), value);
            }
        }

        #region Entry ResFork
        /// <summary>
        /// The data fork of the file (ResFork) - Optional; PDF 1.0
		/// </summary>

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected StreamElement? mEntryResFork;

		/// <summary>
		/// The data fork of the file (ResFork) - Optional; PDF 1.0
		/// </summary>
        /// <remarks>Must be an indirect object.</remarks>
        public StreamElement? EntryResFork
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                if (mEntryResFork == null)
                {
                    // True requests an indirect object, matching the rule that this stream must be
                    // indirect.
                    mEntryResFork = GetElement<StreamElement>(am.bkj(1513008394), true);
                }
                return mEntryResFork;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set {
                // Assigned streams are stored as indirect objects, which keeps the validation rule
                // above satisfied.
                mEntryResFork = SetElement<StreamElement>(am.bkj(1513008394), true, null, value);
            }
        }
        #endregion


        /// <summary>Clear all cached element references.</summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // The cached stream wrapper is dropped so the next access reads the current ResFork
            // entry.
            mEntryResFork = null;
        }
    }
}
