/*
 * Wraps a projected coordinate system dictionary with a Type name, an integer EPSG code and a WKT
 * string. Unlike the annotation classes, it does not force itself to be indirect, and Assign
 * accepts only data that turns out to be a dictionary atom. Validate requires Type to be PROJCS
 * and reads EPSG and WKT without checking their values. All three entries report the same version,
 * and nothing is cached, so ClearCache only clears the base.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
namespace WebAlvetor.ABCpdf14.Elements
{
        /// <summary>
        /// Derives directly from Element, and every entry is read from the dictionary on each
        /// access.
        /// </summary>
        public class ProjectedCoordinateSystemElement : Element
        {
                /// <summary>
                /// Leaves Indirect at Element's default, so whether a new instance is direct
                /// depends on the base class and on the options passed.
                /// </summary>
                public ProjectedCoordinateSystemElement()
                    : base()
                {
                }
                public ProjectedCoordinateSystemElement(Atom atom, IndirectObject host)
                        : this()
                {
                        // Goes through the overridden Assign, so non-dictionary data fails here
                        // with ArgumentException.
                        if (!Assign(atom,host))
                        {
                                throw new ArgumentException("Invalid data");
                        }
                }
                public ProjectedCoordinateSystemElement(IndirectObject obj)
                        : this()
                {
                        if (!Assign(obj))
                        {
                                throw new ArgumentException("Invalid argument");
                        }
                }
                public ProjectedCoordinateSystemElement(Element relation, CreationOptions options = CreationOptions.Default)
                    : this()
                {
                        // Indirect or Direct set the flag explicitly; Default leaves the base
                        // setting. A null relation throws NullReferenceException when its Host is
                        // read.
                        if (options == CreationOptions.Indirect)
                        {
                                this.Indirect = true;
                        }
                        if (options == CreationOptions.Direct)
                        {
                                this.Indirect = false;
                        }
                        Create(relation.Host);
                }
                public override bool Assign(Atom atom, IndirectObject host)
                {
                        // Short-circuits: when base.Assign fails, the atom type is not checked.
                        // When it succeeds, the Atom property it set must be a DictAtom, or the
                        // result is false.
                        return base.Assign(atom,host) && Atom is DictAtom;
                }
                public override object Clone()
                {
                        // The copy keeps the current Indirect setting.
                        return Element.Clone<ProjectedCoordinateSystemElement>(this,Indirect);
                }
                internal override void GetRequiredEntries(List<string> entries)
                {
                        base.GetRequiredEntries(entries);
                        // Type is the only entry added as required; EPSG and WKT are optional.
                        entries.AddRange(new string[] { "Type" });
                }
                public override PDFVersion GetEntryVersion(string entry)
                {
                        // The base answer wins unless it is None. Type, EPSG and WKT all report
                        // PDF17Extension3, and any other name stays None.
                        PDFVersion v = base.GetEntryVersion(entry);
                        if (v != PDFVersion.None)
                        {
                                return v;
                        }
                        switch (entry)
                        {
                                case "Type":
                                case "EPSG":
                                case "WKT":
                                        v = PDFVersion.PDF17Extension3;
                                        break;
                        }
                        return v;
                }
                public override void Validate(Validation validation)
                {
                        try
                        {
                                // A refused Start still goes through the finally, so Finish(this)
                                // is always called.
                                if (!validation.Start(this))
                                {
                                        return;
                                }
                                base.Validate(validation);
                                ValidationContext = validation;
                                string e;
                                validation.Start("Type");
                                e = EntryType;
                                // Null is reported once as missing; any value other than PROJCS is
                                // reported by value.
                                if (e==null)
                                {
                                        validation.ReportMissingRequiredEntry();
                                }
                                switch (e)
                                {
                                        case "PROJCS":
                                                break;
                                        default:
                                                if (e!=null)
                                                {
                                                        validation.ReportIncorrectEntryValue(e);
                                                }
                                                break;
                                }
                                validation.Start("EPSG");
                                // The EPSG value is read but not range-checked; null means the
                                // entry is absent or was not read as a number.
                                int? eP = EntryEPSG;
                                validation.Start("WKT");
                                // WKT is read as a string and its contents are not parsed; an
                                // exception from either read goes to the catch below.
                                string wT = EntryWKT;
                        }
                        catch (Exception x)
                        {
                                // An exception during the checks is reported against this element
                                // rather than thrown.
                                validation.ReportException(this,x);
                        }
                        finally
                        {
                                // Always clears the context before Finish(this).
                                ValidationContext = null;
                                validation.Finish(this);
                        }
                }
                /// <summary>
                /// (Required) The name of the object type. In this case, Projected indicating an element from the PROJCS class.
                ///     
                ///     Name
                /// </summary>
                public string EntryType
                {
                        get
                        {
                                // Read and written as a PDF name, with no cache.
                                return GetName("Type");
                        }
                        set
                        {
                                SetName("Type", value);
                        }
                }
                /// <summary>
                /// (Optional) Table 89 of ISO 14825-1;2011
                ///     An integer that identifies this projected coordinate system via the EPSG code; for example, 4326 (WGS84). 
                ///     
                ///     Integer
                /// </summary>
                public int? EntryEPSG
                {
                        get
                        {
                                // Read through GetNum as a nullable int; setting null goes to
                                // SetNum unchanged.
                                return GetNum("EPSG");
                        }
                        set
                        {
                                SetNum("EPSG", value);
                        }
                }
                /// <summary>
                /// (Optional) A string that is a Well Known Text (WKT) Representation of an object.
                ///     Table 90 of ISO 14825-1;2011
                ///     A WKT-formatted string that identifies the coordinate system.
                ///     e.g. GEOGCS["WGS 84", DATUM["WGS_1984", SPHEROID["WGS 84",6378137,298.257223563, AUTHORITY["EPSG", "7030"]], AUTHORITY["EPSG" , "6326"]], PRIMEM["Greenwich", 0, AUTHORITY["EPSG", "8901"]], UNIT["degree", 0.0174532925 19943295, AUTHORITY["EPSG", "9122"]], AXIS["Lat", NORTH], AXIS["Long", EAST], AUTHORITY["EPSG", "4326"]] 
                ///     
                ///     String
                /// </summary>
                public string EntryWKT
                {
                        get
                        {
                                // Read and written as a PDF string, not a name, unlike Type.
                                return GetString("WKT");
                        }
                        set
                        {
                                SetString("WKT", value);
                        }
                }
                public override void ClearCache()
                {
                        // Only the base cache is cleared; this class has no cached fields.
                        base.ClearCache();
                }
        }
}
