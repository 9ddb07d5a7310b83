using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// A <b>WebCaptureCommand</b> element wraps a Dictionary atom with specific helper properties and methods for manipulating web capture commands in a PDF document. 
    /// </summary>
    public class WebCaptureCommandElement : Element
    {
        #region Construction
        /// <summary>Create empty web capture command element.</summary>
        public WebCaptureCommandElement()
            : base() 
        {
            // Web capture commands default to indirect objects; the Direct creation option
            // overrides this.
            Indirect = true; 
        }
        #endregion
        #region Assignment
        /// <summary>Create a new web capture command element attached to an existing atom.</summary>
        /// <param name="atom">An existing atom.</param>
        /// <param name="host">Owner of the atom.</param>
        public WebCaptureCommandElement(Atom atom, IndirectObject host)
            : this()
        {
            // Refused unless the atom is a dictionary.
            if (!Assign(atom, host))
            {
                throw new ArgumentException();
            }
        }

        /// <summary>Create a new web capture command element attached to an existing indirect object.</summary>
        /// <param name="obj">An indirect object.</param>
        public WebCaptureCommandElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException();
            }
        }

        /// <summary>Create a new empty web capture command element.</summary>
        /// <param name="relation">Element in which the result will live.</param>
        /// <param name="options">Whether the element should be direct or indirect.</param>
        public WebCaptureCommandElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only an explicit option changes the indirect default.
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            Create(relation.Host);
        }

        /// <summary>
        /// Assign a new web capture command element to this instance.
        /// </summary>
        /// <param name="atom">An existing atom</param>
        /// <param name="host">Owner of the atom.</param>
        /// <returns>Returns true if atom is of the correct type.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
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
            return Element.Clone<WebCaptureCommandElement>(this, Indirect);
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
            // URL is the only entry this type adds to the required list.
            entries.AddRange(new string[] {
                "URL"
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
            // Base entries take precedence over the short single-letter keys below.
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) return v;

            switch (entry)
            {
                case "URL":
                case "L":
                case "F":
                case "P":
                case "CT":
                case "H":
                case "S":
                    return PDFVersion.PDF10;
                default:
                    return PDFVersion.None;
            }
        }
        #endregion
        #region Validation
        /// <summary>
        ///<para>Validate a WebCaptureCommand dictionary.</para>
        /// </summary> 
       /// <remarks>
        /// <para>
        /// See section 14.10.5 of the PDF specification for more information. 
        /// </para>
        /// </remarks>
        /// <param name="validation">Validation logger.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;

                
                #region URL
                validation.Start("URL"); 
                // A missing URL is reported, but the remaining entries are still checked.
                if (this.EntryURL == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                #endregion
                validation.Start("L"); 
                _ =this.EntryL;
                validation.Start("F"); 
                _ =this.EntryF;
                #region P
                validation.Start("P"); 
                Element pel = this.EntryP;
                // Reading Text on a string value lets a bad string be reported under the context
                // before the element validates itself.
                if (pel != null && pel.Atom is StringAtom)
                {
                    string _ = ((StringAtom)pel.Atom).Text;
                }
                if (pel != null)
                {
                    pel.Validate(validation);
                }
                #endregion

                validation.Start("CT"); 
                _ =this.EntryCT;
                validation.Start("H"); 
                _ =this.EntryH;
                #region S
                validation.Start("S"); 
                WebCaptureCommandSettingsElement sel = this.EntryS;
                if (sel != null)
                {
                    sel.Validate(validation);
                }
                #endregion
            }
            catch(Exception ex)
            {
                // Exceptions are logged against this command rather than thrown.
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
        /// The URL of the capture or capture setup process. 
        /// </para>
        /// </summary>
        public string EntryURL
        {
            get { return this.GetString("URL"); }
            set { this.SetString("URL", value); }
        }

        /// <summary>
        /// <para>
        /// A recommended initial wait before capturing the page 
        /// contents in case no event listeners exist. 
        /// </para>
        /// </summary>
        public int? EntryL
        {
            get { return this.GetNum("L"); }
            set { this.SetNum("L", value); }
        }

        /// <summary>
        /// <para>
        /// The maximum number of frames that should be processed when capturing page content. 
        /// </para>
        /// </summary>
        public int? EntryF
        {
            get { return this.GetNum("F"); }
            set { this.SetNum("F", value); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryP;
        /// <summary>
        /// <para>
        /// The arguments to be passed to the web capture post- 
        /// message listener function if one is found. 
        /// </para>
        /// </summary>
        public Element EntryP
        {
            get
            {
                if (this.mEntryP == null)
                {
                    // The raw entry is kept as well as the resolved value, so a string reached by
                    // reference is still wrapped around the entry itself.
                    var da = this.DictAtom["P"];
                    var av = this.Host.Resolve(da);
                    // An absent entry leaves the cache null, so the lookup is repeated on each
                    // read until a value exists.
                    if (av != null)
                    {
                        // P may be either a string or a stream; a string gets a plain wrapper, and
                        // anything else is read as a stream.
                        if (av is StringAtom)
                        {
                            this.mEntryP = new Element(da, this.Host);
                        }
                        else
                        {
                            this.mEntryP = this.GetElement<StreamElement>("P", true);
                        }
                    }
                
                }
                return this.mEntryP;
            }
            set{
                // A string value is stored direct, while streams and other elements are stored
                // indirect.
                if (value !=  null && value.Atom is StringAtom)
                {                    
                    this.mEntryP = this.SetElement<Element>("P", false, ElementFactories.AutodetectFactory, value);
                    return;
                }else if (value is StreamElement)
                {
                    this.mEntryP = this.SetElement<StreamElement>("P", true, null, value as StreamElement);
                    return;
                }
                if (value != null)
                {
                    this.mEntryP = this.SetElement<Element>("P", true, ElementFactories.AutodetectFactory, value);
                }
                else
                {
                    // Null clears the entry and resets the cache.
                    this.mEntryP = this.SetElement<Element>("P", false, null, null);
                }
                
                
                
            }
        }

        /// <summary>
        /// <para>
        /// The content type of the captured page. 
        /// </para>
        /// </summary>
        public string EntryCT
        {
            get { return this.GetString("CT"); }
            set { this.SetString("CT", value); }
        }

        /// <summary>
        /// <para>
        /// A specification of additional HTTP request headers 
        /// that should be sent when retrieving the page content. 
        /// </para>
        /// </summary>
        public string EntryH
        {
            get { return this.GetString("H"); }
            set { this.SetString("H", value); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected WebCaptureCommandSettingsElement mEntryS;
        /// <summary>
        /// <para>
        /// A <see cref="WebCaptureCommandSettingsElement">WebCaptureCommandSettingsElement</see> specifying settings that are in effect for 
        /// the web capture command. 
        /// </para>
        /// </summary>
        public WebCaptureCommandSettingsElement EntryS
        {
            get
            {
                if (this.mEntryS == null)
                {
                    // Loaded once and cached until ClearCache or the setter replaces it.
                    this.mEntryS = this.GetElement<WebCaptureCommandSettingsElement>("S", false);
                
                }
                return this.mEntryS;
            }
            set
            {mEntryS=this.SetElement<WebCaptureCommandSettingsElement>("S",false,(Factory)null, value);}
        }

        #endregion

        #region Cache
        /// <summary>
        /// Clear all cached information.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // P must be dropped here too, because its getter chooses between a string and a stream
            // wrapper when it loads.
            this.mEntryP = null;
            this.mEntryS = null;
        }
        #endregion
    }
}
