using System;
using System.Diagnostics;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements
{
    #region GraphicsStateParameterElement

public class GraphicsStateParameterElement : Element
{
        #region variables

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element>			mEntryD;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element>			mEntryFont;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FunctionElement				mEntryBG;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element						mEntryBG2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FunctionElement				mEntryUCR;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element						mEntryUCR2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element						mEntryTR;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element						mEntryTR2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element						mEntryHT;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string>	mEntryBM;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element						mEntrySMask;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double>	mEntryHTO;

        #endregion

        /// <summary>  
        /// Construction.  
        /// </summary>  
        public GraphicsStateParameterElement() {}  
        /// <summary>  
        /// Assigns a GraphicsStateParameterElement to an atom.  
        /// </summary>
        /// <param name="atom">The atom to be used.</param>
        /// <param name="host">The host object.</param>
        /// <exception cref="ArgumentException">Invalid atom type or subtype.</exception>
        public GraphicsStateParameterElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException(WebAlvetor.ABCpdf13.Atoms.BData.Strings[424]);   
            }
        }

        /// <summary>  
        /// Assigns a GraphicsStateParameterElement to an IndirectObject.  
        /// </summary>  
        /// <param name="obj">The indirect object that the GraphicsStateParameterElement represents.</param>
        /// <exception cref="ArgumentException">Invalid object type (Atom not of type DictAtom).</exception>
        public GraphicsStateParameterElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException(WebAlvetor.ABCpdf13.Atoms.BData.Strings[409]);
            }
        }

        /// <summary>  
        /// Initializes a new GraphicsStateParameterElement using another element as a template.  
        /// </summary>  
        /// <param name="relation">The template element.</param>
        /// <param name="options">Options indicating if an indirect copy of the template should be made.</param>
        public GraphicsStateParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves Indirect as it is; only the explicit options change it before the new
            // object is created in the template's host.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <summary>   
        /// <para>Assigns a GraphicsStateParameterElement to an atom.</para>   
        /// </summary>  
        /// <param name="atom">The atom.</param>  
        /// <param name="host">The host.</param>  
        /// <returns>True if successful.</returns>  
        public override bool Assign(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
        {
            // Only a dictionary atom is accepted; any other atom makes Assign return false, and
            // the constructors turn that into an ArgumentException.
            return (base.Assign(atom, host) && Atom is DictAtom);            
        }

        #region Clone

        /// <summary>
        /// Clones this GraphicsStateParameterElement.
        /// </summary>
        /// <returns>The cloned GraphicsStateParameterElement.</returns>
        public override System.Object Clone()
        {
            return Clone<GraphicsStateParameterElement>(this, Indirect);
        }

        #endregion

        #region GetEntryVersion

        /// <summary>
        /// Gets the PDF version of a specified element.
        /// </summary>
        /// <param name="entry">The entry name.</param>
        /// <returns>The PDF version.</returns>
        public override WebAlvetor.ABCpdf13.PDFVersion GetEntryVersion(System.String entry)
        {
            var pdfVersion = base.GetEntryVersion(entry);
            if (pdfVersion != WebAlvetor.ABCpdf13.PDFVersion.None)
                return pdfVersion;
            switch (entry)
            {
                case "Type": return WebAlvetor.ABCpdf13.PDFVersion.PDF10;
                case "LW": return WebAlvetor.ABCpdf13.PDFVersion.PDF13;
                case "LC": return WebAlvetor.ABCpdf13.PDFVersion.PDF13;
                case "LJ": return WebAlvetor.ABCpdf13.PDFVersion.PDF13;
                case "ML": return WebAlvetor.ABCpdf13.PDFVersion.PDF13;
                case "D": return WebAlvetor.ABCpdf13.PDFVersion.PDF13;
                case "RI": return WebAlvetor.ABCpdf13.PDFVersion.PDF13;
                case "OP": return WebAlvetor.ABCpdf13.PDFVersion.PDF10;
                case "op": return WebAlvetor.ABCpdf13.PDFVersion.PDF13;
                case "OPM": return WebAlvetor.ABCpdf13.PDFVersion.PDF13;
                case "Font": return WebAlvetor.ABCpdf13.PDFVersion.PDF13;
                case "BG": return WebAlvetor.ABCpdf13.PDFVersion.PDF10;
                case "BG2": return WebAlvetor.ABCpdf13.PDFVersion.PDF13;
                case "UCR": return WebAlvetor.ABCpdf13.PDFVersion.PDF10;
                case "UCR2": return WebAlvetor.ABCpdf13.PDFVersion.PDF13;
                case "TR": return (WebAlvetor.ABCpdf13.PDFVersion.PDF10 | WebAlvetor.ABCpdf13.PDFVersion.PDF20Deprecated);
                case "TR2": return (WebAlvetor.ABCpdf13.PDFVersion.PDF13 | WebAlvetor.ABCpdf13.PDFVersion.PDF20Deprecated);
                case "HT": return WebAlvetor.ABCpdf13.PDFVersion.PDF10;
                case "FL": return WebAlvetor.ABCpdf13.PDFVersion.PDF13;
                case "SM": return WebAlvetor.ABCpdf13.PDFVersion.PDF13;
                case "SA": return WebAlvetor.ABCpdf13.PDFVersion.PDF10;
                // A BM array form is flagged deprecated in PDF 2.0 while a single name is not, so
                // the result depends on the stored value, not only on the key. The entry is
                // resolved through Host so an indirect reference to an array counts as an array.
                case "BM": return ((DictAtom != null && Host.Resolve(DictAtom["BM"]) is ArrayAtom) ? WebAlvetor.ABCpdf13.PDFVersion.PDF14 | WebAlvetor.ABCpdf13.PDFVersion.PDF20Deprecated : WebAlvetor.ABCpdf13.PDFVersion.PDF14);
                case "SMask": return WebAlvetor.ABCpdf13.PDFVersion.PDF14;
                case "CA": return WebAlvetor.ABCpdf13.PDFVersion.PDF14;
                case "ca": return WebAlvetor.ABCpdf13.PDFVersion.PDF14;
                case "AIS": return WebAlvetor.ABCpdf13.PDFVersion.PDF14;
                case "TK": return WebAlvetor.ABCpdf13.PDFVersion.PDF14;
                case "UseBlackPtComp": return WebAlvetor.ABCpdf13.PDFVersion.PDF20;
                case "HTO": return WebAlvetor.ABCpdf13.PDFVersion.PDF20;
            }
            return WebAlvetor.ABCpdf13.PDFVersion.None;
        }

        #endregion
        #region Validate

        /// <summary>  
        /// Validates the element.  
        /// </summary>  
        /// <param name="validation">The validation object.</param>  
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returning false ends validation of this element early; the finally block
                // still calls Finish, so Start and Finish stay paired.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // The context is set on this element and lent to each child array while it is
                // walked; every finally clears it so a later read outside validation sees no stale
                // context.
                ValidationContext = validation;
                #region Type

                validation.Start("Type");

                String entryType = EntryType;
                if (entryType != WebAlvetor.ABCpdf13.Atoms.BData.Strings[439] && entryType != null) validation.ReportIncorrectEntryValue(entryType);

                #endregion

                #region LW

                validation.Start("LW");

                var lw = EntryLW;

                #endregion

                #region LC

                validation.Start("LC");

                var lc = EntryLC;

                #endregion

                #region LJ

                validation.Start("LJ");

                var lj = EntryLJ;

                #endregion

                #region ML

                validation.Start("ML");

                var ml = EntryML;

                #endregion

                #region D

                validation.Start("D");

                ArrayElement<Element> d = EntryD;
                if (d != null)
                {
                    int dCount = d.Count;
                    try
                    {
                        // EntryD was read just above, which fills mEntryD, so the field is
                        // non-null inside this block.
                        mEntryD.ValidationContext = ValidationContext;
                        for (int dIndex = 0; dIndex < dCount; dIndex++)
                        {
                            Element dValue = d[dIndex];
                            if (dValue != null)
                                dValue.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryD.ValidationContext = null;
                    }
                }

                #endregion

                #region RI

                validation.Start("RI");

                String entryRI = EntryRI;
                if (entryRI != WebAlvetor.ABCpdf13.Atoms.BData.Strings[329] && entryRI != WebAlvetor.ABCpdf13.Atoms.BData.Strings[6] && entryRI != WebAlvetor.ABCpdf13.Atoms.BData.Strings[7] && entryRI != WebAlvetor.ABCpdf13.Atoms.BData.Strings[8] && entryRI != null) validation.ReportIncorrectEntryValue(entryRI);

                #endregion

                #region OP

                validation.Start("OP");

                var op = EntryOP;

                #endregion

                #region op

                validation.Start("op");

                var op1 = Entry_op;

                #endregion

                #region OPM

                validation.Start("OPM");

                var opm = EntryOPM;

                #endregion

                #region Font

                validation.Start("Font");

                ArrayElement<Element> font = EntryFont;
                if (font != null)
                {
                    int fontCount = font.Count;
                    try
                    {
                        // EntryFont fills mEntryFont before this, so the field is set whenever
                        // font is non-null.
                        mEntryFont.ValidationContext = ValidationContext;
                        for (int fontIndex = 0; fontIndex < fontCount; fontIndex++)
                        {
                            Element fontValue = font[fontIndex];
                            if (fontValue != null)
                                fontValue.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryFont.ValidationContext = null;
                    }
                }

                #endregion

                #region BG

                validation.Start("BG");

                FunctionElement bG = EntryBG;
                if (bG != null)
                    bG.Validate(validation);

                #endregion

                #region BG2

                validation.Start("BG2");

                Element bG2 = EntryBG2;
                if (bG2 != null && bG2.Atom is NameAtom)
                {
                    String bG2Name = ((NameAtom)bG2.Atom).Text;
                    if (bG2Name != WebAlvetor.ABCpdf13.Atoms.BData.Strings[12] && bG2Name != null) validation.ReportIncorrectEntryValue(bG2Name);
                }
                if (bG2 != null)
                    bG2.Validate(validation);

                #endregion

                #region UCR

                validation.Start("UCR");

                FunctionElement uCR = EntryUCR;
                if (uCR != null)
                    uCR.Validate(validation);

                #endregion

                #region UCR2

                validation.Start("UCR2");

                Element uCR2 = EntryUCR2;
                if (uCR2 != null && uCR2.Atom is NameAtom)
                {
                    String uCR2Name = ((NameAtom)uCR2.Atom).Text;
                    if (uCR2Name != WebAlvetor.ABCpdf13.Atoms.BData.Strings[12] && uCR2Name != null) validation.ReportIncorrectEntryValue(uCR2Name);
                }
                if (uCR2 != null)
                    uCR2.Validate(validation);

                #endregion

                #region TR

                validation.Start("TR");

                Element tR = EntryTR;
                if (tR != null && tR.Atom is NameAtom)
                {
                    String tRName = ((NameAtom)tR.Atom).Text;
                    if (tRName != WebAlvetor.ABCpdf13.Atoms.BData.Strings[1] && tRName != null) validation.ReportIncorrectEntryValue(tRName);
                }
                // TR holds an ArrayElement of functions only when the stored value was an array;
                // the generic type check skips the name form, which was checked above, and any
                // other element kind, which is not validated here.
                if (tR != null && tR.GetType().IsGenericType && tR.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
                {
                    IList<FunctionElement> tRArray = (IList<FunctionElement>)tR;
                    if (tRArray != null)
                    {
                        int tRCount = tRArray.Count;
                        for (int tRIndex = 0; tRIndex < tRCount; tRIndex++)
                        {
                            FunctionElement tRValue = tRArray[tRIndex];
                            if (tRValue != null)
                                tRValue.Validate(validation);
                        }
                    }
                }

                #endregion

                #region TR2

                validation.Start("TR2");

                Element tR2 = EntryTR2;
                if (tR2 != null && tR2.Atom is NameAtom)
                {
                    String tR2Name = ((NameAtom)tR2.Atom).Text;
                    if (tR2Name != WebAlvetor.ABCpdf13.Atoms.BData.Strings[1] && tR2Name != WebAlvetor.ABCpdf13.Atoms.BData.Strings[12] && tR2Name != null) validation.ReportIncorrectEntryValue(tR2Name);
                }
                // Same rule as TR: only the array form is walked, and each non-null function in it
                // is validated in order.
                if (tR2 != null && tR2.GetType().IsGenericType && tR2.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
                {
                    IList<FunctionElement> tR2Array = (IList<FunctionElement>)tR2;
                    if (tR2Array != null)
                    {
                        int tR2Count = tR2Array.Count;
                        for (int tR2Index = 0; tR2Index < tR2Count; tR2Index++)
                        {
                            FunctionElement tR2Value = tR2Array[tR2Index];
                            if (tR2Value != null)
                                tR2Value.Validate(validation);
                        }
                    }
                }

                #endregion

                #region HT

                validation.Start("HT");

                Element hT = EntryHT;
                if (hT != null && hT.Atom is NameAtom)
                {
                    String hTName = ((NameAtom)hT.Atom).Text;
                    if (hTName != WebAlvetor.ABCpdf13.Atoms.BData.Strings[12] && hTName != null) validation.ReportIncorrectEntryValue(hTName);
                }
                if (hT != null)
                    hT.Validate(validation);

                #endregion

                #region FL

                validation.Start("FL");

                var fL = EntryFL;

                #endregion

                #region SM

                validation.Start("SM");

                var sM = EntrySM;

                #endregion

                #region SA

                validation.Start("SA");

                var sA = EntrySA;

                #endregion

                #region BM

                validation.Start("BM");

                IList<String> bM = EntryBM;
                if (bM != null)
                {
                    int bMCount = bM.Count;
                    try
                    {
                        // EntryBM fills mEntryBM before this read; the getter caches it.
                        mEntryBM.ValidationContext = ValidationContext;
                        for (int bMIndex = 0; bMIndex < bMCount; bMIndex++)
                        {
                            String bMValue = bM[bMIndex];
                            if (bMValue != null)
                            {
                                // Blend names are matched by length first, then by one
                                // distinguishing character, so each candidate costs at most one
                                // full string compare. A name that matches falls through to
                                // continue; anything else reaches the report below. For example
                                // "Multiply" has length 8 and is accepted, while "multiply" fails
                                // the compare and is reported.
                                switch (bMValue.Length)
                                {
                                    case 6:
                                        switch (bMValue[0])
                                        {
                                            case 'N':
                                                if (bMValue == "Normal") continue;
                                                break;
                                            case 'S':
                                                if (bMValue == "Screen") continue;
                                                break;
                                            case 'D':
                                                if (bMValue == "Darken") continue;
                                                break;
                                        }
                                        break;
                                    case 10:
                                        // All five ten-letter names differ at index 3 (the fourth
                                        // character), which is why this switch looks there instead
                                        // of at the first letter, where "Compatible", "ColorDodge"
                                        // and "Color..." would collide.
                                        switch (bMValue[3])
                                        {
                                            case 'p':
                                                if (bMValue == "Compatible") continue;
                                                break;
                                            case 'o':
                                                if (bMValue == "ColorDodge") continue;
                                                break;
                                            case 'f':
                                                if (bMValue == "Difference") continue;
                                                break;
                                            case 'u':
                                                if (bMValue == "Saturation") continue;
                                                break;
                                            case 'i':
                                                if (bMValue == "Luminosity") continue;
                                                break;
                                        }
                                        break;
                                    case 7:
                                        switch (bMValue[0])
                                        {
                                            case 'L':
                                                if (bMValue == "Lighten") continue;
                                                break;
                                            case 'O':
                                                if (bMValue == "Overlay") continue;
                                                break;
                                        }
                                        break;
                                    case 9:
                                        switch (bMValue[0])
                                        {
                                            case 'C':
                                                if (bMValue == "ColorBurn") continue;
                                                break;
                                            case 'H':
                                                if (bMValue == "HardLight") continue;
                                                break;
                                            case 'S':
                                                if (bMValue == "SoftLight") continue;
                                                break;
                                            case 'E':
                                                if (bMValue == "Exclusion") continue;
                                                break;
                                        }
                                        break;
                                    case 8:
                                        if (bMValue == "Multiply") continue;
                                        break;
                                    case 3:
                                        if (bMValue == "Hue") continue;
                                        break;
                                    case 5:
                                        if (bMValue == "Color") continue;
                                        break;
                                }
                                // Reached only when no case above hit continue, so every
                                // unrecognised non-null name is reported once per occurrence.
                                validation.ReportIncorrectEntryValue(bMValue);
                            }
                        }
                    }
                    finally
                    {
                        mEntryBM.ValidationContext = null;
                    }
                }

                #endregion

                #region SMask

                validation.Start("SMask");

                Element sMask = EntrySMask;
                if (sMask != null && sMask.Atom is NameAtom)
                {
                    String sMaskName = ((NameAtom)sMask.Atom).Text;
                }
                if (sMask != null)
                    sMask.Validate(validation);

                #endregion

                #region CA

                validation.Start("CA");

                var cA = EntryCA;

                #endregion

                #region ca

                validation.Start("ca");

                var ca = Entry_ca;

                #endregion

                #region AIS

                validation.Start("AIS");

                var aIS = EntryAIS;

                #endregion

                #region TK

                validation.Start("TK");

                var tK = EntryTK;

                #endregion

                #region UseBlackPtComp

                validation.Start("UseBlackPtComp");

                String entryUseBlackPtComp = EntryUseBlackPtComp;
                if (entryUseBlackPtComp != WebAlvetor.ABCpdf13.Atoms.BData.Strings[4] && entryUseBlackPtComp != WebAlvetor.ABCpdf13.Atoms.BData.Strings[3] && entryUseBlackPtComp != WebAlvetor.ABCpdf13.Atoms.BData.Strings[12] && entryUseBlackPtComp != null) validation.ReportIncorrectEntryValue(entryUseBlackPtComp);

                #endregion

                #region HTO

                validation.Start("HTO");

                IList<double> hTO = EntryHTO;
                if (hTO != null)
                {
                    int hTOCount = hTO.Count;
                    // HTO must hold exactly two numbers; a wrong count is reported but the values
                    // are still visited.
                    if (hTOCount != 2) validation.ReportIncorrectNumberOfEntries(2, hTOCount);
                    try
                    {
                        mEntryHTO.ValidationContext = ValidationContext;
                        for (int hTOIndex = 0; hTOIndex < hTOCount; hTOIndex++)
                        {
                            var hTOValue = hTO[hTOIndex];
                        }
                    }
                    finally
                    {
                        mEntryHTO.ValidationContext = null;
                    }
                }

                #endregion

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

        #region Typed Entry Accessors

        #region Type

        /// <summary><para>Type.</para><para>Get: The string "ExtGState" for a graphics state parameter dictionary.</para><para>Set: The string "ExtGState" for a graphics state parameter dictionary.</para></summary>
        /// <value>The entry value.</value>
        public String EntryType
        {
            get
            {
                return GetName("Type");
            }
            set
            {
                SetName("Type", value);
            }
        }

        #endregion

        #region LW

        /// <summary><para>LW.</para><para>Get: (Optional) The line width.</para><para>Set: (Optional) The line width.</para></summary>
        /// <value>The entry value.</value>
        public System.Nullable<System.Double> EntryLW
        {
            get
            {
                return GetReal("LW");
            }
            set
            {
                SetReal("LW", value);
            }
        }

        #endregion

        #region LC

        /// <summary><para>LC.</para><para>Get: (Optional) The line cap style.</para><para>Set: (Optional) The line cap style.</para></summary>
        /// <value>The entry value.</value>
        public System.Nullable<System.Int32> EntryLC
        {
            get
            {
                return GetNum("LC");
            }
            set
            {
                SetNum("LC", value);
            }
        }

        #endregion

        #region LJ

        /// <summary><para>LJ.</para><para>Get: (Optional) The line join style.</para><para>Set: (Optional) The line join style.</para></summary>
        /// <value>The entry value.</value>
        public System.Nullable<System.Int32> EntryLJ
        {
            get
            {
                return GetNum("LJ");
            }
            set
            {
                SetNum("LJ", value);
            }
        }

        #endregion

        #region ML

        /// <summary><para>ML.</para><para>Get: (Optional) The miter limit.</para><para>Set: (Optional) The miter limit.</para></summary>
        /// <value>The entry value.</value>
        public System.Nullable<System.Double> EntryML
        {
            get
            {
                return GetReal("ML");
            }
            set
            {
                SetReal("ML", value);
            }
        }

        #endregion

        #region D

        /// <summary><para>D.</para><para>Get: (Optional) The line dash pattern, expressed as an array.</para><para>Set: (Optional) The line dash pattern, expressed as an array.</para></summary>
        /// <value>The entry value.</value>
        public ArrayElement<Element> EntryD
        {
            get
            {
                // Array entries are cached after the first read; ClearCache must reset them or
                // later reads return stale wrappers.
                if (mEntryD == null)
                    mEntryD = GetArrayElement<Element>("D", false, false, false, ElementFactories.AutodetectFactory);
                return mEntryD;
            }
            set
            {
                mEntryD = SetArrayElement<Element>("D", false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        #endregion

        #region RI

        /// <summary><para>RI.</para><para>Get: (Optional) The type of rendering intent.</para><para>Set: (Optional) The type of rendering intent.</para></summary>
        /// <value>The entry value.</value>
        public String EntryRI
        {
            get
            {
                return GetName("RI");
            }
            set
            {
                SetName("RI", value);
            }
        }

        #endregion

        #region OP

        /// <summary><para>OP.</para><para>Get: (Optional) Indicates if overprint should be applied.</para><para>Set: (Optional) Indicates if overprint should be applied.</para></summary>
        /// <value>The entry value.</value>
        public System.Nullable<System.Boolean> EntryOP
        {
            get
            {
                return GetBool("OP");
            }
            set
            {
                SetBool("OP", value);
            }
        }

        #endregion

        #region op

        /// <summary><para>op.</para><para>Get: (Optional; PDF 1.3) Indicates if overprint should be applied for non-painting operations.</para><para>Set: (Optional; PDF 1.3) Indicates if overprint should be applied for non-painting operations.</para></summary>
        /// <value>The entry value.</value>
        public System.Nullable<System.Boolean> Entry_op
        {
            get
            {
                return GetBool("op");
            }
            set
            {
                SetBool("op", value);
            }
        }

        #endregion

        #region OPM

        /// <summary><para>OPM.</para><para>Get: (Optional; PDF 1.3) Indicates the overprint mode.</para><para>Set: (Optional; PDF 1.3) Indicates the overprint mode.</para></summary>
        /// <value>The entry value.</value>
        public System.Nullable<System.Int32> EntryOPM
        {
            get
            {
                return GetNum("OPM");
            }
            set
            {
                SetNum("OPM", value);
            }
        }

        #endregion

        #region Font

        /// <summary><para>Font.</para><para>Get: (Optional) An array of the form [font size]], where where font is an indirect object refereneces to a font dictionary and is the size in text space units.</para><para>Set: (Optional) An array of the form [font size]], where where font is an indirect object refereneces to a font dictionary and is the size in text space units.</para></summary>
        /// <value>The entry value.</value>
        public ArrayElement<Element> EntryFont
        {
            get
            {
                if (mEntryFont == null)
                    mEntryFont = GetArrayElement<Element>("Font", true, false, false, ElementFactories.AutodetectFactory);
                return mEntryFont;
            }
            set
            {
                mEntryFont = SetArrayElement<Element>("Font", true, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        #endregion

        #region BG

        /// <summary><para>BG.</para><para>Get: (Optional) The black generation function.</para><para>Set: (Optional) The black generation function.</para></summary>
        /// <value>The entry value.</value>
        public FunctionElement EntryBG
        {
            get
            {
                if (mEntryBG == null)
                    mEntryBG = GetElement<FunctionElement>("BG", false, ElementFactories.AutodetectFactory);
                return mEntryBG;
            }
            set
            {
                mEntryBG = SetElement<FunctionElement>("BG", false, ElementFactories.AutodetectFactory, value);
            }
        }

        #endregion

        #region BG2

        /// <summary><para>BG2.</para><para>Get: (Optional; PDF 1.3) Replaces the black generation function.</para><para>Set: (Optional; PDF 1.3) Replaces the black generation function.</para></summary>
        /// <value>The entry value.</value>
        public Element EntryBG2
        {
            get
            {
                if (mEntryBG2 == null)
                {
                    // The raw atom is kept alongside the resolved one: a name is wrapped from the
                    // original atom so an indirect reference stays indirect, while a non-name
                    // value is read as a function. When the key is absent the field stays null and
                    // the lookup repeats on the next get.
                    Atom atom = DictAtom["BG2"];
                    Atom resolved = Host.Resolve(atom);
                    if (resolved != null)
                        if (resolved is NameAtom)
                            mEntryBG2 = new Element(atom, Host);
                        else
                            mEntryBG2 = GetElement<FunctionElement>("BG2", false, ElementFactories.AutodetectFactory);
                }
                return mEntryBG2;
            }
            set
            {
                // A name value is stored as a plain Element; a FunctionElement is stored through
                // the typed setter; any other element goes through autodetection; null removes the
                // entry and clears the cached field.
                if (value != null && (value.Atom is NameAtom)) // must use native BG
                    mEntryBG2 = SetElement<Element>("BG2", false, ElementFactories.AutodetectFactory, value);
                else if (value is FunctionElement) // explicit over auto
                    mEntryBG2 = SetElement<FunctionElement>("BG2", false, ElementFactories.AutodetectFactory, value as FunctionElement);
                else if (value != null)
                    mEntryBG2 = SetElement<Element>("BG2", false, ElementFactories.AutodetectFactory, value);
                else
                    mEntryBG2 = SetElement<Element>("BG2", false, null, null);
            }
        }

        #endregion

        #region UCR

        /// <summary><para>UCR.</para><para>Get: (Optional) The undercolor-removal function.</para><para>Set: (Optional) The undercolor-removal function.</para></summary>
        /// <value>The entry value.</value>
        public FunctionElement EntryUCR
        {
            get
            {
                if (mEntryUCR == null)
                    mEntryUCR = GetElement<FunctionElement>("UCR", false, ElementFactories.AutodetectFactory);
                return mEntryUCR;
            }
            set
            {
                mEntryUCR = SetElement<FunctionElement>("UCR", false, ElementFactories.AutodetectFactory, value);
            }
        }

        #endregion

        #region UCR2

        /// <summary><para>UCR2.</para><para>Get: (Optional; PDF 1.3) Replaces the undercolor removal function.</para><para>Set: (Optional; PDF 1.3) Replaces the undercolor removal function.</para></summary>
        /// <value>The entry value.</value>
        public Element EntryUCR2
        {
            get
            {
                if (mEntryUCR2 == null)
                {
                    Atom atom = DictAtom["UCR2"];
                    Atom resolved = Host.Resolve(atom);
                    if (resolved != null)
                        if (resolved is NameAtom)
                            mEntryUCR2 = new Element(atom, Host);
                        else
                            mEntryUCR2 = GetElement<FunctionElement>("UCR2", false, ElementFactories.AutodetectFactory);
                }
                return mEntryUCR2;
            }
            set
            {
                if (value != null && (value.Atom is NameAtom)) // must use native UCR
                    mEntryUCR2 = SetElement<Element>("UCR2", false, ElementFactories.AutodetectFactory, value);
                else if (value is FunctionElement) // explicit over auto
                    mEntryUCR2 = SetElement<FunctionElement>("UCR2", false, ElementFactories.AutodetectFactory, value as FunctionElement);
                else if (value != null)
                    mEntryUCR2 = SetElement<Element>("UCR2", false, ElementFactories.AutodetectFactory, value);
                else
                    mEntryUCR2 = SetElement<Element>("UCR2", false, null, null);
            }
        }

        #endregion

        #region TR

        /// <summary><para>TR.</para><para>Get: (Optional) The transfer function.</para><para>Set: (Optional) The transfer function.</para></summary>
        /// <value>The entry value.</value>
        public Element EntryTR
        {
            get
            {
                if (mEntryTR == null)
                {
                    // Only a name or an array is cached for TR; any other resolved value, such as
                    // a single function, leaves the field null so the getter returns null.
                    Atom atom = DictAtom["TR"];
                    Atom resolved = Host.Resolve(atom);
                    if (resolved != null)
                        if (resolved is NameAtom)
                            mEntryTR = new Element(atom, Host);
                        else
                            if (resolved is ArrayAtom)
                                mEntryTR = GetArrayElement<FunctionElement>("TR", false, true, false, ElementFactories.AutodetectFactory);
                }
                return mEntryTR;
            }
            set
            {
                if (value != null && (value.Atom is NameAtom)) // must use native
                    mEntryTR = SetElement<Element>("TR", false, ElementFactories.AutodetectFactory, value);
                else if (value is FunctionElement) // explicit over auto
                    mEntryTR = SetElement<FunctionElement>("TR", false, ElementFactories.AutodetectFactory, value as FunctionElement);
                else if (value != null)
                    mEntryTR = SetElement<Element>("TR", false, ElementFactories.AutodetectFactory, value);
                else
                    mEntryTR = SetElement<Element>("TR", false, null, null);
            }
        }

        #endregion

        #region TR2

        /// <summary><para>TR2.</para><para>Get: (Optional; PDF 1.3) Replaces the transfer function.</para><para>Set: (Optional; PDF 1.3) Replaces the transfer function.</para></summary>
        /// <value>The entry value.</value>
        public Element EntryTR2
        {
            get
            {
                if (mEntryTR2 == null)
                {
                    // Like TR, only a name or an array form is cached; other resolved values yield
                    // null.
                    Atom atom = DictAtom["TR2"];
                    Atom resolved = Host.Resolve(atom);
                    if (resolved != null)
                        if (resolved is NameAtom)
                            mEntryTR2 = new Element(atom, Host);
                        else
                            if (resolved is ArrayAtom)
                                mEntryTR2 = GetArrayElement<FunctionElement>("TR2", false, true, false, ElementFactories.AutodetectFactory);
                }
                return mEntryTR2;
            }
            set
            {
                if (value != null && (value.Atom is NameAtom)) // must use native TR
                    mEntryTR2 = SetElement<Element>("TR2", false, ElementFactories.AutodetectFactory, value);
                else if (value is FunctionElement) // explicit over auto
                    mEntryTR2 = SetElement<FunctionElement>("TR2", false, ElementFactories.AutodetectFactory, value as FunctionElement);
                else if (value != null)
                    mEntryTR2 = SetElement<Element>("TR2", false, ElementFactories.AutodetectFactory, value);
                else
                    mEntryTR2 = SetElement<Element>("TR2", false, null, null);
            }
        }

        #endregion

        #region HT

        /// <summary><para>HT.</para><para>Get: (Optional) The halftone dictionary.</para><para>Set: (Optional) The halftone dictionary.</para></summary>
        /// <value>The entry value.</value>
        public Element EntryHT
        {
            get
            {
                if (mEntryHT == null)
                {
                    Atom atom = DictAtom["HT"];
                    Atom resolved = Host.Resolve(atom);
                    if (resolved != null)
                        if (resolved is NameAtom)
                            mEntryHT = new Element(atom, Host);
                        else
                            mEntryHT = GetElement<HalftoneElement>("HT", false, ElementFactories.AutodetectFactory);
                }
                return mEntryHT;
            }
            set
            {
                if (value != null && (value.Atom is NameAtom)) // must use native HT
                    mEntryHT = SetElement<Element>("HT", false, ElementFactories.AutodetectFactory, value);
                else if (value is HalftoneElement) // explicit over auto
                    mEntryHT = SetElement<HalftoneElement>("HT", false, ElementFactories.AutodetectFactory, value as HalftoneElement);
                else if (value != null)
                    mEntryHT = SetElement<Element>("HT", false, ElementFactories.AutodetectFactory, value);
                else
                    mEntryHT = SetElement<Element>("HT", false, null, null);
            }
        }

        #endregion

        #region FL

        /// <summary><para>FL.</para><para>Get: (Optional) The flatness Tolerance.</para><para>Set: (Optional) The flatness Tolerance.</para></summary>
        /// <value>The entry value.</value>
        public System.Nullable<System.Double> EntryFL
        {
            get
            {
                return GetReal("FL");
            }
            set
            {
                SetReal("FL", value);
            }
        }

        #endregion

        #region SM

        /// <summary><para>SM.</para><para>Get: (Optional) The smoothness Tolerance.</para><para>Set: (Optional) The smoothness Tolerance.</para></summary>
        /// <value>The entry value.</value>
        public System.Nullable<System.Double> EntrySM
        {
            get
            {
                return GetReal("SM");
            }
            set
            {
                SetReal("SM", value);
            }
        }

        #endregion

        #region SA

        /// <summary><para>SA.</para><para>Get: (Optional) Indicates if stroke adjustment should be applied.</para><para>Set: (Optional) Indicates if stroke adjustment should be applied.</para></summary>
        /// <value>The entry value.</value>
        public System.Nullable<System.Boolean> EntrySA
        {
            get
            {
                return GetBool("SA");
            }
            set
            {
                SetBool("SA", value);
            }
        }

        #endregion

        #region BM

        /// <summary><para>BM.</para><para>Get: (Optional; PDF 1.4) The current color blend mode.</para><para>Set: (Optional; PDF 1.4) The current color blend mode.</para></summary>
        /// <value>The entry value.</value>
        public IList<String> EntryBM
        {
            get
            {
                if (mEntryBM == null)
                    mEntryBM = GetAtomicArrayElement<String>("BM", true, AtomicTypes.Names);
                return mEntryBM;
            }
            set
            {
                // The current cached array is passed to the setter so it can be reused or
                // replaced; the result becomes the new cache.
                mEntryBM = SetAtomicArrayElement<String>("BM", AtomicTypes.Names, mEntryBM, value);
            }
        }

        #endregion

        #region SMask

        /// <summary><para>SMask.</para><para>Get: (Optional; PDF 1.4) The current soft mask, specifying the mask shape or mask opacity values to be used in the transparent imaging mode, expected as an indirect reference to either a soft-mask dictionary or name "None".</para><para>Set: (Optional; PDF 1.4) The current soft mask, specifying the mask shape or mask opacity values to be used in the transparent imaging mode, expected as an indirect reference to either a soft-mask dictionary or name "None".</para></summary>
        /// <value>The entry value.</value>
        public Element EntrySMask
        {
            get
            {
                if (mEntrySMask == null)
                {
                    Atom atom = DictAtom["SMask"];
                    Atom resolved = Host.Resolve(atom);
                    if (resolved != null)
                        if (resolved is NameAtom)
                            mEntrySMask = new Element(atom, Host);
                        else
                            mEntrySMask = GetElement<SoftMaskElement>("SMask", false, null);
                }
                return mEntrySMask;
            }
            set
            {
                if (value != null && (value.Atom is NameAtom))
                    mEntrySMask = SetElement<Element>("SMask", false, ElementFactories.AutodetectFactory, value);
                else if (value is SoftMaskElement) // explicit over auto
                    mEntrySMask = SetElement<SoftMaskElement>("SMask", false, null, value as SoftMaskElement);
                else if (value != null)
                    mEntrySMask = SetElement<Element>("SMask", false, ElementFactories.AutodetectFactory, value);
                else
                    mEntrySMask = SetElement<Element>("SMask", false, null, null);
            }
        }

        #endregion

        #region CA

        /// <summary><para>CA.</para><para>Get: (Optional; PDF 1.4) The current stroking alpha constant, specifying the constant shape or constant opacity value to be used for stroking operations in the transparent imaging model.</para><para>Set: (Optional; PDF 1.4) The current stroking alpha constant, specifying the constant shape or constant opacity value to be used for stroking operations in the transparent imaging model.</para></summary>
        /// <value>The entry value.</value>
        public System.Nullable<System.Double> EntryCA
        {
            get
            {
                return GetReal("CA");
            }
            set
            {
                SetReal("CA", value);
            }
        }

        #endregion

        #region ca

        /// <summary><para>ca.</para><para>Get: (Optional; PDF 1.4) The current alpha constant, specifying the constant shape or constant opacity value to be used for non-stroking operations in the transparent imaging model.</para><para>Set: (Optional; PDF 1.4) The current alpha constant, specifying the constant shape or constant opacity value to be used for non-stroking operations in the transparent imaging model.</para></summary>
        /// <value>The entry value.</value>
        public System.Nullable<System.Double> Entry_ca
        {
            get
            {
                return GetReal("ca");
            }
            set
            {
                SetReal("ca", value);
            }
        }

        #endregion

        #region AIS

        /// <summary><para>AIS.</para><para>Get: (Optional; PDF 1.4) Indicates the alpha source, which is false for constant or shape.</para><para>Set: (Optional; PDF 1.4) Indicates the alpha source, which is false for constant or shape.</para></summary>
        /// <value>The entry value.</value>
        public System.Nullable<System.Boolean> EntryAIS
        {
            get
            {
                return GetBool("AIS");
            }
            set
            {
                SetBool("AIS", value);
            }
        }

        #endregion

        #region TK

        /// <summary><para>TK.</para><para>Get: (Optional; PDF 1.4) Indicates the text knockout flag, determining if overlapping glyphs for text should overprint or knock out.</para><para>Set: (Optional; PDF 1.4) Indicates the text knockout flag, determining if overlapping glyphs for text should overprint or knock out.</para></summary>
        /// <value>The entry value.</value>
        public System.Nullable<System.Boolean> EntryTK
        {
            get
            {
                return GetBool("TK");
            }
            set
            {
                SetBool("TK", value);
            }
        }

        #endregion

        #region UseBlackPtComp

        /// <summary><para>UseBlackPtComp.</para><para>Get: (Optional; PDF 2.0) Indicates the behaviour of black point compensation when ON/OFF; permits alternation between white point and black point mapping.</para><para>Set: (Optional; PDF 2.0) Indicates the behaviour of black point compensation when ON/OFF; permits alternation between white point and black point mapping.</para></summary>
        /// <value>The entry value.</value>
        public String EntryUseBlackPtComp
        {
            get
            {
                return GetName("UseBlackPtComp");
            }
            set
            {
                SetName("UseBlackPtComp", value);
            }
        }

        #endregion

        #region HTO

        /// <summary><para>HTO.</para><para>Get: (Optional; PDF 2.0) Allows registration with respect to the device or other halftone stererae using an implementation-dependent method.</para><para>Set: (Optional; PDF 2.0) Allows registration with respect to the device or other halftone stererae using an implementation-dependent method.</para></summary>
        /// <value>The entry value.</value>
        public IList<double> EntryHTO
        {
            get
            {
                if (mEntryHTO == null)
                    mEntryHTO = GetAtomicArrayElement<double>("HTO", false, AtomicTypes.Numbers);
                return mEntryHTO;
            }
            set
            {
                mEntryHTO = SetAtomicArrayElement<double>("HTO", AtomicTypes.Numbers, mEntryHTO, value);
            }
        }

        #endregion

        #endregion

        #region ClearCache

        /// <summary>  
        /// Clears any cached data.  
        /// </summary>  
        public override void ClearCache()
        {
            base.ClearCache();
// Every lazily cached entry is dropped so the next access rebuilds it from the dictionary; a new
// cached field must be added here too.
mEntryD = null;
mEntryFont = null;
mEntryBG = null;
mEntryBG2 = null;
mEntryUCR = null;
mEntryUCR2 = null;
mEntryTR = null;
mEntryTR2 = null;
mEntryHT = null;
mEntryBM = null;
mEntrySMask = null;
mEntryHTO = null;
        }
        #endregion
}
#endregion
    
}
