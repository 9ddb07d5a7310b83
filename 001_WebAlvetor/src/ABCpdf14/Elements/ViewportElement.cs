using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// A <b>Viewport</b> element wraps a Dictionary atom with specific helper properties and methods for manipulating viewports in a PDF document. 
    /// </summary>
    /// <example>
    /// <code source="..\..\Examples\Elements\Viewports.cs" lang="cs">ABCpdf examples</code>
    /// </example>
    public class ViewportElement : Element
    {
        #region Construction
        /// <summary>Create empty Viewport element.</summary>
        public ViewportElement()
            : base()
        {
        }
        #endregion
        #region Assignment
        /// <summary>Create a new Viewport element attached to an existing atom.</summary>
        /// <param name="atom">An existing atom.</param>
        /// <param name="host">Owner of the atom.</param>
        public ViewportElement(Atom atom, IndirectObject host)
            : this()
        {
            // Refused unless the atom is a dictionary, matching the check in Assign.
            if (!Assign(atom, host))
            {
                throw new ArgumentException();
            }
        }

        /// <summary>Create a new Viewport element attached to an existing indirect object.</summary>
        /// <param name="obj">An indirect object.</param>
        public ViewportElement(IndirectObject obj)
            : this()
        {
            // Same type check as the atom constructor, applied to an indirect object.
            if (!Assign(obj))
            {
                throw new ArgumentException();
            }
        }

        /// <summary>Create a new empty viewport element.</summary>
        /// <param name="relation">Element in which the result will live.</param>
        /// <param name="options">Whether the element should be direct or indirect.</param>
        public ViewportElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only an explicit option overrides the default direct or indirect choice.
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            Create(relation.Host);
        }

        /// <summary>
        /// Assign a new Viewport element to this instance.
        /// </summary>
        /// <param name="atom">An existing atom</param>
        /// <param name="host">Owner of the atom.</param>
        /// <returns>Returns true if atom is of the correct type.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment runs first; the result is true only when the assigned atom is a
            // dictionary.
            return (base.Assign(atom, host) && Atom is DictAtom);
        }
        #endregion
        #region Clone
        /// <summary>
        /// Create a deep copy of an element.
        /// </summary>
        /// <returns>An element identical to the method target, but independent of it.</returns>
        public override object Clone()
        {
            return Element.Clone<ViewportElement>(this, Indirect);
        }
        #endregion
        #region GetRequiredEntries
        /// <summary>
        /// Get the list of required entries for this set of attributes.
        /// </summary>
        /// <param name="entries">List that the required entries should be added to.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // BBox is the only entry this type adds to the required list; the base entries are
            // kept.
            entries.AddRange(new string[] {
                "BBox"
                });
        }
        #endregion
        #region Version
        /// <summary>
        /// Gets the version in which the entry was introduced to the PDF specification.
        /// </summary>
        /// <param name="entry">The name of the entry.</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base class versions win; only entries the base does not know are looked up below.
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) return v;

            switch (entry)
            {
                case "Type":
                case "BBox":
                case "Name":
                case "Measure":
                    return PDFVersion.PDF10;
                case "PtData":
                    // PtData needs an extension level of 1.7, not a plain version number.
                    return PDFVersion.PDF17Extension3;
                default:
                    return PDFVersion.None;
            }
        }
        #endregion
        #region Validation
        /// <summary>
        ///<para>Validate a Viewport dictionary.</para>
        /// </summary> <remarks>
        /// <para>
        /// See section 12.8.3.3 of the PDF specification for more information. 
        /// </para>
        /// </remarks>
        /// <param name="validation">Validation logger.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // A false Start skips validation entirely, and the finally block still calls
                // Finish.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                // Set after the base validation so the entry getters below report into this
                // validation.
                ValidationContext = validation;

                validation.Start("Type");
                // Type is optional: null passes, and only a name other than Viewport is reported.
                switch (this.EntryType)
                {
                    case "Viewport":
                    case null:
                        break;
                    default:
                        validation.ReportIncorrectEntryValue(this.EntryType);
                        break;
                }
                validation.Start("BBox");
                RectangleElement el = this.EntryBBox;
                // A missing BBox is reported but validation continues with the other entries.
                if (el == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (el != null)
                {
                    el.Validate(validation);
                }

                validation.Start("Name");
                // The value is read only so a wrong type can be reported under the context.
                _ = this.EntryName;

                validation.Start("Measure");
                MeasureElement mel = this.EntryMeasure;
                if (mel != null)
                {
                    mel.Validate(validation);
                }

                validation.Start("PtData"); 
                PointDataElement pdel = this.EntryPtData;
                if (pdel != null)
                {
                    pdel.Validate(validation);
                }

                

            }
            catch (Exception ex)
            {
                // Exceptions are logged against this element instead of stopping document
                // validation.
                validation.ReportException(this, ex);
            }
            finally
            {
                // Cleared before Finish so later reads do not report into a finished validation.
                ValidationContext = null;
                validation.Finish(this);

            }

        }
        #endregion
        #region Data Accessors

        /// <summary>
        /// <para>
        /// The type of PDF object that this dictionary describes. Must be "Viewport". 
        /// </para>
        /// </summary>
        public string EntryType
        {
            get { return this.GetName("Type"); }
            set { this.SetName("Type", value); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryBBox;
        /// <summary>
        /// <para>
        /// A rectangle in default user space units specifying the extent of the viewport. 
        /// </para>
        /// </summary>
        public RectangleElement EntryBBox
        {
            get
            {
                if (this.mEntryBBox == null)
                {
                    // Loaded once and cached until ClearCache or the setter replaces it.
                    this.mEntryBBox = this.GetElement<RectangleElement>("BBox", false);
                
                }
                return this.mEntryBBox;
            }
            set
            {mEntryBBox=this.SetElement<RectangleElement>("BBox",false,(Factory)null, value);}
        }

        /// <summary>
        /// <para>
        /// A name by which the viewport can be referenced in a user interface. 
        /// </para>
        /// </summary>
        public string EntryName
        {
            get { return this.GetString("Name"); }
            set { this.SetString("Name", value); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MeasureElement mEntryMeasure;
        /// <summary>
        /// <para>
        /// A geospatial measure dictionary that supports conversion between 
        /// the units and coordinate system used for the viewport's associated 
        /// geospatial content and the default user space. The presence of 
        /// this entry causes <see cref="EntryBBox">BBox</see> and 
        /// <see cref="EntryPtData">PtData</see> to be interpreted as geospatial coordinates 
        /// rather than in normalized BBox coordinates. 
        /// </para>
        /// </summary>
        public MeasureElement EntryMeasure
        {
            get
            {
                if (this.mEntryMeasure == null)
                {
                    // A factory is passed so the measure dictionary is wrapped as the right kind
                    // of MeasureElement.
                    this.mEntryMeasure = this.GetElement<MeasureElement>("Measure", false, ElementFactories.MeasureElementFactory);
                
                }
                return this.mEntryMeasure;
            }
            set
            {mEntryMeasure=this.SetElement<MeasureElement>("Measure",false,ElementFactories.MeasureElementFactory, value);}
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PointDataElement mEntryPtData;
        /// <summary>
        /// <para>
        /// A point data dictionary containing geospatial 
        /// georefence data for the viewport. 
        /// </para>
        /// </summary>
        public PointDataElement EntryPtData
        {
            get
            {
                if (this.mEntryPtData == null)
                {
                    this.mEntryPtData = this.GetElement<PointDataElement>("PtData", false);
                
                }
                return this.mEntryPtData;
            }
            set
            {mEntryPtData=this.SetElement<PointDataElement>("PtData",false,(Factory)null, value);}
        }

        #endregion

        #region Cache
        /// <summary>
        /// Clear all cached information.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Every cached child wrapper is dropped so the next read reflects the dictionary's
            // current contents.
            this.mEntryBBox = null;
            this.mEntryMeasure = null;
            this.mEntryPtData = null;
        }
        #endregion
    }
}
