/*
 * Reads a PDF graphics state parameter dictionary into nullable read-only fields, leaving null
 * each entry that is absent or filtered out. The constructor resolves the dictionary through the
 * IndirectObject and switches on each key. Numeric and boolean entries are resolved and converted,
 * while BG, UCR, TR, HT and SMask keep the raw Atom. An optional ops set limits which of several
 * entries are read, and the static helpers turn rendering intent and blend mode names into enum
 * values, throwing on unknown names.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Objects;


namespace WebAlvetor.ABCpdf14.Operations
{
    /// <summary>
    /// Fields are readonly and set only in the constructor, so an instance is a fixed snapshot of
    /// the dictionary at construction time.
    /// </summary>
    class ExtGState
    {

        /// <summary>
        /// line width
        /// </summary>
        public readonly double? LineWidth;

        /// <summary>
        /// line cap
        /// </summary>
        public readonly LineCap? LineCap;

        /// <summary>
        /// line join
        /// </summary>
        public readonly LineJoin? LineJoin;

        /// <summary>
        /// miter limit
        /// </summary>
        public readonly double? MiterLimit;


        /// <summary>
        /// dash pattern
        /// </summary>
        public readonly double[] DashArray;


        /// <summary>
        /// dash phase
        /// </summary>
        public readonly double? DashPhase;
        
        /// <summary>
        /// rendering intent
        /// </summary>
        public readonly RenderingIntent? RenderingIntent;
        

        /// <summary>
        /// stroking overprint
        /// </summary>
        public readonly bool? StrokeOverprint;


        /// <summary>
        /// non-stroking overprint
        /// </summary>
        public readonly bool? FillOverprint;
        

        /// <summary>
        /// overprint mode
        /// </summary>
        public readonly int? OverprintMode;
        
        /// <summary>
        /// font resource name
        /// </summary>
        public readonly string TextFont;
        

        /// <summary>
        /// font size
        /// </summary>
        public readonly double? TextFontSize;
        

        /// <summary>
        /// black generation
        /// </summary>
        public readonly Atom BlackGeneration;
        

        /// <summary>
        /// undercolor removal
        /// </summary>
        public readonly Atom UndercolorRemoval;
        

        /// <summary>
        /// transfer function
        /// </summary>
        public readonly Atom TransferFunction;
        

        /// <summary>
        /// halftone
        /// </summary>
        public readonly Atom Halftone;
        

        /// <summary>
        /// flatness tolerance
        /// </summary>
        public readonly double? Flatness;
        

        /// <summary>
        /// smoothness tolerance
        /// </summary>
        public readonly double? Smoothness;


        /// <summary>
        /// stroke adjustment
        /// </summary>
        public readonly bool? StrokeAdjustment;
        

        /// <summary>
        /// blend mode
        /// </summary>
        public readonly BlendMode[] BlendMode;
        
        /// <summary>
        /// soft mask
        /// </summary>
        public readonly Atom SoftMask;
        

        /// <summary>
        /// stroke alpha
        /// </summary>
        public readonly double? StrokeAlpha;
        

        /// <summary>
        /// fill alpha
        /// </summary>
        public readonly double? FillAlpha;
        

        /// <summary>
        /// alpha source parameter
        /// </summary>
        public readonly bool? AlphaIsShape;
        

        /// <summary>
        /// text knockout parameter
        /// </summary>
        public readonly bool? TextKnockout;



        private ExtGState()
        {
        }



        /// <summary>
        /// Create a new ExtGState operation instance.
        /// </summary>
        public ExtGState(IndirectObject io, Atom gstate, HashSet<string> ops)
        {
            // gstate may be a dictionary or a reference to one; if it does not resolve to a
            // DictAtom, da is null and the foreach throws.
            DictAtom da = io.Resolve(gstate) as DictAtom;
            foreach(KeyValuePair<string,Atom> kvp in da)
            {
                // Keys not listed are ignored. When ops is non-null, LW, LC, LJ, ML, D, RI, Font
                // and FL are read only if ops holds their word (width, cap, join, miterlimit,
                // dash, intent, tfont, tolerance); the other keys are always read, and a null ops
                // reads all of them.
                switch(kvp.Key)
                {
                    case ("LW"):
                        this.LineWidth = ( ops != null && !ops.Contains("width") ) ? null : (double?)Atom.GetDouble(io.Resolve(kvp.Value));
                        break;
                    case ("LC"):
                        // The integer is cast straight to the enum, so the stored LineCap is
                        // whatever number the file holds; LJ below works the same way.
                        this.LineCap = ( ops != null && !ops.Contains("cap") ) ? null : (LineCap?)Atom.GetInt(io.Resolve(kvp.Value));
                        break;
                    case ("LJ"):
                        this.LineJoin = ( ops != null && !ops.Contains("join") ) ? null : (LineJoin?)Atom.GetInt(io.Resolve(kvp.Value));
                        break;
                    case ("ML"):
                        this.MiterLimit = (ops != null && !ops.Contains("miterlimit")) ? null : (double?)Atom.GetDouble(io.Resolve(kvp.Value));
                        break;
                    case ("D"):
                    {
                        // Inside the switch, continue advances the foreach to the next entry,
                        // skipping the rest of this case.
                        if( ops != null && !ops.Contains("dash")) continue;
                        // D holds [dashArray phase]; for example [[3 2] 0] gives DashArray {3, 2}
                        // and DashPhase 0. The casts throw if the entries are not an array and a
                        // number.
                        ArrayAtom aa1 = (ArrayAtom)io.Resolve(kvp.Value);
                        ArrayAtom aa2 = (ArrayAtom)io.Resolve(aa1[0]);
                        NumAtom n2 = (NumAtom)io.Resolve(aa1[1]);
                        this.DashArray = new double[aa2.Count];
                        this.DashPhase = n2.Real;
                        for(int i=0; i<this.DashArray.Length; i++)
                        {
                            this.DashArray[i] = ((NumAtom)io.Resolve(aa2[i])).Real;
                        }
                        break;
                    }
                    case ("RI"):
                        // GetRenderingIntent throws for a name it cannot parse, so an unknown
                        // intent aborts construction.
                        this.RenderingIntent = ( ops != null && !ops.Contains("intent") ) ? null : (RenderingIntent?)GetRenderingIntent( Atom.GetName( io.Resolve( kvp.Value ) ) );
                        break;
                    case ("OP"):
                        this.StrokeOverprint = (bool?)Atom.GetBool(io.Resolve(kvp.Value));
                        break;
                    case ("op"):
                        this.FillOverprint = (bool?)Atom.GetBool(io.Resolve(kvp.Value));
                        break;
                    case ("OPM"):
                        this.OverprintMode = (int?)Atom.GetInt(io.Resolve(kvp.Value));
                        break;
                    case ("Font"):
                    {
                        if( ops != null && !ops.Contains("tfont")) continue;
                        // Font holds [fontName size]; [/F1 12] gives TextFont "F1" and
                        // TextFontSize 12.
                        ArrayAtom fa = (ArrayAtom)io.Resolve(kvp.Value);
                        this.TextFont = ((NameAtom)io.Resolve(fa[0])).Text;
                        this.TextFontSize = ((NumAtom)io.Resolve(fa[1])).Real;
                        break;
                    }
                    case ("BG"): case ("BG2"):
                    {
                        // When both BG and BG2 exist, BG is skipped so BG2 wins whatever order the
                        // dictionary yields; UCR/UCR2 and TR/TR2 below follow the same rule.
                        if (kvp.Key == "BG" && da.Contains("BG2") == true) continue;
                        // Stored unresolved, so the value may still be an indirect reference that
                        // users must resolve themselves.
                        this.BlackGeneration = kvp.Value;
                        break;
                    }
                    case ("UCR"): case ("UCR2"):
                        {
                            if (kvp.Key == "UCR" && da.Contains("UCR2") == true) continue;
                            this.UndercolorRemoval = kvp.Value;
                            break;
                        }
                    case ("TR"): case ("TR2"):
                        {
                            if (kvp.Key == "TR" && da.Contains("TR2") == true) continue;
                            this.TransferFunction = kvp.Value;
                            break;
                        }
                    case ("HT"):
                        // Halftone is likewise kept as the raw, possibly indirect, Atom.
                        this.Halftone = kvp.Value;
                        break;
                    case ("FL"):
                        this.Flatness = (ops != null && !ops.Contains("tolerance")) ? null : (double?)Atom.GetDouble(io.Resolve(kvp.Value));
                        break;
                    case ("SM"):
                        this.Smoothness = (double?)Atom.GetDouble(io.Resolve(kvp.Value));
                        break;
                    case ("SA"):
                        this.StrokeAdjustment = (bool?)Atom.GetBool(io.Resolve(kvp.Value));
                        break;
                    case ("BM"):
                        // The value is resolved first, so an indirect reference reaches
                        // GetBlendMode as the name or array it points to.
                        this.BlendMode = GetBlendMode(io.Resolve(kvp.Value));
                        break;
                    case ("SMask"):
                        this.SoftMask = kvp.Value;
                        break;
                    case ("CA"):
                        this.StrokeAlpha = (double?)Atom.GetDouble(io.Resolve(kvp.Value));
                        break;
                    case ("ca"):
                        this.FillAlpha = (double?)Atom.GetDouble(io.Resolve(kvp.Value));
                        break;
                    case ("AIS"):
                        this.AlphaIsShape = (bool?)Atom.GetBool(io.Resolve(kvp.Value));
                        break;
                    case ("TK"):
                        this.TextKnockout = (bool?)Atom.GetBool(io.Resolve(kvp.Value));
                        break;
                }
            }
        }



        public static RenderingIntent GetRenderingIntent( string v )
        {
            RenderingIntent rv;
            // Enum.TryParse is case-sensitive here, so the name must spell an enum member exactly;
            // it also accepts numeric strings.
            if(!Enum.TryParse<RenderingIntent>(v,out rv)) throw new Exception(v + " is not a valid RenderingIntent");
            return rv;
        }

        public static BlendMode[] GetBlendMode( Atom v )
        {
            // A single name becomes a one-element array; anything else must be an ArrayAtom of
            // NameAtoms, and its elements are cast without resolving, so an indirect element or a
            // non-name throws InvalidCastException.
            if (v is NameAtom)
            {
                return new BlendMode[] { GetBlendMode(((NameAtom)v).Text) };
            }
            else
            {
                ArrayAtom list = (ArrayAtom)v;
                BlendMode[] retVal = new BlendMode[list.Count];
                for (int i = 0; i < retVal.Length; i++) retVal[i] = GetBlendMode( ((NameAtom)list[i]).Text );
                return retVal;
            }
        }

        public static BlendMode GetBlendMode( string v )
        {
            // Compatible is the older PDF name for Normal, so both map to Normal before parsing;
            // any other name, such as Multiply, parses only if BlendMode has a member spelled the
            // same way.
            if (v == "Normal" || v == "Compatible") return Operations.BlendMode.Normal;
            BlendMode rv;
            if (!Enum.TryParse<BlendMode>(v, out rv)) throw new Exception(v + " is not a valid BlendMode");
            return rv;
        }
    }
}
