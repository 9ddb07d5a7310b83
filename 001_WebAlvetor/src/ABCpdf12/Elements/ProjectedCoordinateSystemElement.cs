/*
 * Wraps a dictionary element with a required type name and two optional entries, one an integer
 * and one a string. Assign is narrowed so that only a DictAtom binds, which makes the atom-based
 * constructor throw for any other atom. All three entries map straight to base getters and setters
 * with no cached fields. GetEntryVersion gives each of its own keys PDF17Extension3, and Validate
 * checks that the type entry is present and holds the one accepted value.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor;
using System;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Derives from Element directly, so base.Validate and base.GetRequiredEntries apply only the
    /// generic element rules.
    /// </summary>
    public class ProjectedCoordinateSystemElement : Element
    {
        /// <summary>
        /// Create a new instance on an existing data structure. The new instance will be independent of the original. See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public ProjectedCoordinateSystemElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Create a new instance on an existing data structure. The new instance will reference the original. See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public ProjectedCoordinateSystemElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Create a new instance initialized for a context. The new instance will be added automatically. Use <paramref name="options"/> to change the creation rules for new objects. See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public ProjectedCoordinateSystemElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            // Create uses the relation's Host with whatever Indirect value the options left. A
            // null relation throws here.
            Create(relation.Host);
        }

        /// <summary>
        /// Unlike the other wrappers, this constructor leaves Indirect untouched. Its value comes
        /// from Element unless the options constructor sets it.
        /// </summary>
        public ProjectedCoordinateSystemElement()
        {
        }

        /// <summary>
        /// See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base binding runs first. Even when it succeeds, an atom that is not a DictAtom
            // makes this return false, and the atom-based constructor then throws
            // ArgumentException.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        /// <summary>
        /// See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Adds the key behind EntryType, which Validate reports as missing when it is absent.
            entries.AddRange(new string[] { am.bkj(1512978064) });
        }

        /// <summary>
        /// See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.NA)
            {
                return result;
            }
            // All three of this class's own keys map to PDF17Extension3. Any other key returns the
            // NA value the base gave.
            if (entry == am.bkj(1512978064))
            {
                result = PDFVersion.PDF17Extension3;
            }
            else if (entry == am.bkj(1513007177))
            {
                result = PDFVersion.PDF17Extension3;
            }
            else if (entry == am.bkj(1513007172))
            {
                result = PDFVersion.PDF17Extension3;
            }
            return result;
        }

        #region Class_Validate

        /// <summary>
        /// See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                // An early return skips the checks, but the finally block still calls Finish.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                var _entrytype = EntryType;
                if (_entrytype == null)
                {
                    // A null type is reported only as missing. The next test excludes null so it
                    // is not reported twice.
                    validation.ReportMissingRequiredEntry();
                }
                if (!(_entrytype == am.bkj(1513012430)) && _entrytype != null)
                {
                    // Any non-null type other than the single accepted name is reported as
                    // incorrect.
                    validation.ReportIncorrectEntryValue(_entrytype);
                }
                validation.Start(am.bkj(1513007177));
                var _entryepsg = EntryEPSG;
                validation.Start(am.bkj(1513007172));
                var _entrywkt = EntryWKT;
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

        #endregion Class_Validate

        #region Entry_Type

        public string EntryType
        {
            get
            {
                return GetName(am.bkj(1512978064));
            }
            set
            {
                SetName(am.bkj(1512978064), value);
            }
        }

        #endregion Entry_Type

        #region Entry_EPSG

        /// <summary>
        /// The nullable int passes straight through to GetNum and SetNum. Nothing is cached.
        /// </summary>
        public int? EntryEPSG
        {
            get
            {
                return GetNum(am.bkj(1513007177));
            }
            set
            {
                SetNum(am.bkj(1513007177), value);
            }
        }

        #endregion Entry_EPSG

        #region Entry_WKT

        public string EntryWKT
        {
            get
            {
                // Read as a string entry rather than a name, unlike EntryType.
                return GetString(am.bkj(1513007172));
            }
            set
            {
                SetString(am.bkj(1513007172), value);
            }
        }

        #endregion Entry_WKT

        /// <summary>
        /// No cached fields are declared in this class, so only the base cache is cleared.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
