/*
 * Walks a PDF content stream during PDF/A validation and reports what it finds to the
 * PdfAValidator that owns the stream. PdfAContentStreamValidator raises global signals when device
 * color operators appear, checks ExtGState dictionaries for transparency, validates inline image
 * dictionaries and rendering intent names against PDF/A object definitions, queues form XObjects
 * for later validation, and can collect image XObjects and form ids. It can reach the validator
 * only while Validate is running, because _stream is set just for that call. PdfADocRead loads a
 * document from a file path, a byte array or a stream, with a validator attached. Its Read method
 * calls, in order, Ready, validator creation, ReadDoc, ReadComplete and Complete, and in every
 * case ends with ReadComplete, disposal of the validator and Final.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Internal.PdfValidation;
    using WebAlvetor.ABCpdf14.Internal.Render;
    using WebAlvetor.ABCpdf14.Objects;
    using GraphicsState = WebAlvetor.ABCpdf14.Internal.Render.GraphicsState;
    using Res = WebAlvetor.ABCpdf14.Localize.Res;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>PdfA ContentStreamValidator.</summary>
    internal sealed class PdfAContentStreamValidator : ContentProcessor
    {
        /// <summary>Page object.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Page _page;

        /// <summary>Font decoder.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NFontDecoder _fontDecoder;

        /// <summary>Content stream.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ContentStream _stream;

        /// <summary>Object def.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObjectDef _objectDef;

        /// <summary>Has glyph metrics.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _hasGlyphMetrics;

        /// <summary>Glyph width.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _glyphWidth;

        /// <summary>Use color.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PdfColorProcessing _useColor;

        /// <summary>Check transparency.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _checkTransparency;

        /// <summary>Has transparency.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _hasTransparency;

        /// <summary>Get form xobject ids.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _getFormXObjectIds;

        /// <summary>Get image xobjects.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _getImageXObjects;

        /// <summary>Form xobject id list.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<int> _formXObjectIdList;

        /// <summary>Image xobject list.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<PixMap> _imageXObjectList;

        /// <summary>Device gray signal.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Signal _deviceGraySignal;

        /// <summary>Device rgb signal.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Signal _deviceRGBSignal;

        /// <summary>Device cmyk signal.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Signal _deviceCMYKSignal;

        /// <summary>Font map.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, FontData> _fontMap;

        /// <summary>Saved state count limit.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _savedStateCountLimit;

        /// <summary>Inline image object def.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObjectDef _inlineImgDef;

        /// <summary>Rendering intent object def.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObjectDef _roObjectDef;

        /// <summary>Name.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NameAtom _roName;

        /// <summary>Font data.</summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        public struct FontData
        {
            /// <summary>Font.</summary>
            public AtomOrObject Font;

            /// <summary>Font char set.</summary>
            public CyclicSet<uint> FontCharSet;

            /// <summary>Font data construct.</summary>
            /// <param name="font"></param>
            public FontData(AtomOrObject font)
            {
                // FontCharSet starts null here, and AddFontChar includes characters into it
                // directly, so it must be assigned before that method is called.
                this.Font = font;
                this.FontCharSet = null;
            }

            /// <summary>Add font chars by specified text.</summary>
            /// <param name="text"></param>
            /// <param name="length"></param>
            public void AddFontChar(System.IntPtr text, int length)
            {
                // Reads length 32-bit values from unmanaged memory at a 4-byte stride; for
                // example, length 3 reads offsets 0, 4 and 8, and each value is cast to uint and
                // added to the set.
                for (int i = 0; i < length; i++)
                {
                    uint unicodeChar = (uint)SafeUtils.Marshal_ReadInt32(text, 4 * i);
                    FontCharSet.Include(unicodeChar);
                }
            }
        }

        /// <summary>PdfA ContentStreamValidator construct.</summary>
        /// <param name="page"></param>
        public PdfAContentStreamValidator(Page page)
        {
            // Only the inline image dictionary is read, never its data, which is enough for
            // DoInlineImageDict. Paths, form and image XObjects, text and marked content are all
            // processed.
            ContentParameters = WebAlvetor.ABCpdf14.Internal.Render.ContentParameters.Path | WebAlvetor.ABCpdf14.Internal.Render.ContentParameters.FormXObject | WebAlvetor.ABCpdf14.Internal.Render.ContentParameters.Image | WebAlvetor.ABCpdf14.Internal.Render.ContentParameters.InlineImageDictOnly // Don't read inline image data
                | WebAlvetor.ABCpdf14.Internal.Render.ContentParameters.Text | WebAlvetor.ABCpdf14.Internal.Render.ContentParameters.MarkedContent
                ;

            // Requests rendering intent, font and glyph metrics tracking from the graphics-state
            // machinery, which the rendering intent and glyph metrics overrides below work with.
            GSParameters = GSParameters.RenderingIntent | GSParameters.Font | GSParameters.GlyphMetrics;

            // SaveState reports an error once SavedStateCount goes above this value, so the 29th
            // nested save is the first one flagged.
            _savedStateCountLimit = 28;

            this._page = page;
        }

        /// <summary>Dispose.</summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The managed name atom is released only on an explicit dispose. The native font
            // decoder handle is released on either path.
            if (disposing && _roName != null)
            {
                _roName.Dispose();
                _roName = null;
            }

            // Resetting to default makes IsNull true again, so a second Dispose or a later
            // FontDecoder access does not touch the deleted handle.
            if (!_fontDecoder.IsNull)
            {
                _fontDecoder.Delete();
                _fontDecoder = default(NFontDecoder);
            }

            base.Dispose(disposing);
        }

        /// <summary>Get the page.</summary>
        protected override Page GetPage()
        {
            return _page;
        }

        /// <summary>Page.</summary>
        public Page Page
        {
            get
            {
                return _page;
            }
        }

        /// <summary>Font decoder.</summary>
        public NFontDecoder FontDecoder
        {
            get
            {
                // The decoder is created on first use and then reused. If creation still yields a
                // null handle, that is reported as a resource limit error.
                if (_fontDecoder.IsNull)
                {
                    _fontDecoder = NFontDecoder.New();

                    if (_fontDecoder.IsNull)
                    {
                        throw PDFException.Create(Res.PdfResourceLimit);
                    }
                }

                return _fontDecoder;
            }
        }

        /// <summary>Has glyph metrics.</summary>
        public bool HasGlyphMetrics
        {
            get
            {
                // _hasGlyphMetrics has three states: 0 means a Type 3 glyph with no metrics
                // operator seen yet, 1 means a width-only operator was seen, and 2 means a bounds
                // operator was seen or the stream is not a Type 3 glyph. Only state 1 counts as
                // true here.
                return _hasGlyphMetrics == 1;
            }
        }

        /// <summary>Glyph width.</summary>
        public double GlyphWidth
        {
            get
            {
                return _glyphWidth;
            }
        }

        /// <summary>Use color.</summary>
        public PdfColorProcessing UseColor
        {
            get
            {
                return _useColor;
            }
            set
            {
                _useColor = value;
            }
        }

        /// <summary>Check transparency.</summary>
        public bool CheckTransparency
        {
            get
            {
                return _checkTransparency;
            }
            set
            {
                _checkTransparency = value;
            }
        }

        /// <summary>Has transparency.</summary>
        public bool HasTransparency
        {
            get
            {
                return _hasTransparency;
            }
        }

        /// <summary>Get form xobject ids.</summary>
        public bool GetFormXObjectIds
        {
            get
            {
                return _getFormXObjectIds;
            }
            set
            {
                _getFormXObjectIds = value;
            }
        }

        /// <summary>Get image xobjects.</summary>
        public bool GetImageXObjects
        {
            get
            {
                return _getImageXObjects;
            }
            set
            {
                _getImageXObjects = value;
            }
        }

        /// <summary>Form xobject id list.</summary>
        public List<int> FormXObjectIdList
        {
            get
            {
                return _formXObjectIdList;
            }
        }

        /// <summary>Image xobject list.</summary>
        public List<PixMap> ImageXObjectList
        {
            get
            {
                return _imageXObjectList;
            }
        }

        /// <summary>Device gray signal.</summary>
        public Signal DeviceGraySignal
        {
            get
            {
                return _deviceGraySignal;
            }
            set
            {
                _deviceGraySignal = value;
            }
        }

        /// <summary>Device rgb signal.</summary>
        public Signal DeviceRGBSignal
        {
            get
            {
                return _deviceRGBSignal;
            }
            set
            {
                _deviceRGBSignal = value;
            }
        }

        /// <summary>Device cmyk signal.</summary>
        public Signal DeviceCMYKSignal
        {
            get
            {
                return _deviceCMYKSignal;
            }
            set
            {
                _deviceCMYKSignal = value;
            }
        }

        /// <summary>Font map.</summary>
        public Dictionary<string, FontData> FontMap
        {
            get
            {
                return _fontMap;
            }
            set
            {
                _fontMap = value;
            }
        }

        /// <summary>Access the validator.</summary>
        private PdfAValidator GetVal()
        {
            // _stream is non-null only inside Validate, so this cast, and every override that
            // calls it, works only while Process is running.
            return (PdfAValidator)_stream.Validator;
        }

        /// <summary>Validate the specified object def, stream.</summary>
        /// <param name="def"></param>
        /// <param name="stream"></param>
        public void Validate(ObjectDef def, ContentStream stream)
        {
            // _objectDef supplies the type name used in the paths of the messages built by the
            // rendering intent and inline image checks.
            _objectDef = def;
            IsType3Glyph = def.Type == PdfObjectType.Type3GlyphDescription;
            // Type 3 glyph descriptions start at 0 so that SetGlyphMetrics records their first
            // metrics operator. Every other stream starts at 2, which makes SetGlyphMetrics ignore
            // it.
            _hasGlyphMetrics = IsType3Glyph ? 0 : 2;

            // Per-stream results are reset here. _savedStateCountLimit is not reset, so the
            // nesting error is raised at most once per instance.
            _hasTransparency = false;

            // The existing lists are cleared rather than replaced, so any list reference a caller
            // already got from FormXObjectIdList or ImageXObjectList is emptied too.
            if (_formXObjectIdList != null)
            {
                _formXObjectIdList.Clear();
            }

            if (_imageXObjectList != null)
            {
                _imageXObjectList.Clear();
            }

            try
            {
                _stream = stream;
                Process(stream);
            }
            finally
            {
                // Cleared even when Process throws, so a later call cannot reach the previous
                // stream's validator.
                _stream = null;
            }
        }

        /// <summary>Process the specified stream, operator.</summary>
        /// <param name="stream"></param>
        /// <param name="p"></param>
        protected override bool ProcessOperator(ContentStream stream, ref OperatorParams p)
        {
            string error = null;

            switch (p.Operator)
            {
                case ContentOperator.SetStrokeGray:
                case ContentOperator.SetFillGray:
                    // Gray operators are not signalled when color processing is None or ToGray,
                    // since gray is the target of the ToGray conversion. RGB and CMYK operators
                    // are signalled for every mode except None.
                    if (_useColor != PdfColorProcessing.None && _useColor != PdfColorProcessing.ToGray)
                    {
                        GetVal().SignalGlobal(((IValidationContentStream)stream).CurrentValidationObject, _deviceGraySignal);
                    }

                    break;

                case ContentOperator.SetStrokeRgb:
                case ContentOperator.SetFillRgb:
                    if (_useColor != PdfColorProcessing.None)
                    {
                        GetVal().SignalGlobal(((IValidationContentStream)stream).CurrentValidationObject, _deviceRGBSignal);
                    }

                    break;

                case ContentOperator.SetStrokeCmyk:
                case ContentOperator.SetFillCmyk:
                    if (_useColor != PdfColorProcessing.None)
                    {
                        GetVal().SignalGlobal(((IValidationContentStream)stream).CurrentValidationObject, _deviceCMYKSignal);
                    }

                    break;

                case ContentOperator.SetGState:
                    // The ExtGState is only inspected until transparency has been found once in
                    // this stream. After that, later gs operators are not looked at.
                    if (_checkTransparency && !_hasTransparency)
                    {
                        // The error string is passed to CheckOperatorError first and then, when
                        // non-null, also to AddError below.
                        error = PdfGSOperator(stream, p.OperatorString);

                        CheckOperatorError(stream, p.OperatorString, error);
                    }

                    break;

                default:
                    break;
            }

            // On an error, the operator is recorded and true is returned without calling the base
            // processor for that operator.
            if (error != null)
            {
                AddError(stream, error, p.Operator, p.OperatorString);
                return true;
            }

            return base.ProcessOperator(stream, ref p);
        }

        /// <summary>Save the specified state.</summary>
        /// <param name="contentSwitch"></param>
        /// <param name="state"></param>
        protected override string SaveState(bool contentSwitch, GraphicsState state)
        {
            // The base error is kept unless the nesting count goes over the limit. For example,
            // with the limit at 28, a count of 29 replaces it with the transparency-structure
            // error.
            string error = base.SaveState(contentSwitch, state);

            if (SavedStateCount > _savedStateCountLimit)
            {
                // Raising the limit to int.MaxValue means later, deeper saves in this instance
                // never report the error again.
                _savedStateCountLimit = int.MaxValue;
                error = Res.PdfLocalTransparencyStructureTooMany;
            }

            return error;
        }

        /// <summary>Set the rendering intent.</summary>
        /// <param name="v"></param>
        protected override string SetRenderingIntentInStream(string v)
        {
            // The rendering intent definition is looked up once and cached for all later calls.
            if (_roObjectDef == null)
            {
                _roObjectDef = PdfAObjectDefinitions.GetDef(PdfObjectType.RenderingIntent);
            }


            long itemNum, zeroGen;

            // The current object's number names the parent in the validation path string built
            // below.
            IndirectObject obj = _stream.GetCurrentObject(out itemNum, out zeroGen);

            // One NameAtom is reused for every call. Its text is overwritten with the new intent
            // name each time, so the name can be validated like an object value.
            if (_roName == null)
            {
                _roName = new NameAtom();
            }

            _roName.Text = v;

            // Checks the intent name against the RenderingIntent definition, tagged with the
            // current validation object so that errors are attributed to it. The base method is
            // then still called, so the intent is applied.
            GetVal().ValidateObject(_roObjectDef, string.Format(Res.VerifyParentInlined, _objectDef.TypeName, itemNum), _roObjectDef.TypeName, obj, _roName, null, ((IValidationContentStream)_stream).CurrentValidationObject);

            return base.SetRenderingIntentInStream(v);
        }


        /// <summary>Do the specified inline image atom.</summary>
        /// <param name="dict"></param>
        protected override string DoInlineImageDict(DictAtom dict)
        {
            // Verify

            if (_inlineImgDef == null)
            {
                // The inline image definition is looked up once and cached, just as the rendering
                // intent definition is.
                _inlineImgDef = PdfAObjectDefinitions.GetDef(PdfObjectType.InlineImage);
            }

            long itemNum, zeroGen;

            IndirectObject obj = _stream.GetCurrentObject(out itemNum, out zeroGen);
            // Validates the whole inline image dictionary against the InlineImage definition
            // before the color space check below.
            GetVal().ValidateObject(_inlineImgDef, string.Format(Res.VerifyParentInlined, _objectDef.TypeName, itemNum), _inlineImgDef.TypeName, obj, dict, null, ((IValidationContentStream)_stream).CurrentValidationObject);

            // Check

            Atom colorSpaceAtom = Resources.ResolveAtom(dict[PdfValidator.NAME_CS]);

            // The abbreviated CS key is tried first, and the full ColorSpace key is used only when
            // that resolves to null.
            if (PdfValidator.IsNullResolved(colorSpaceAtom))
            {
                colorSpaceAtom = Resources.ResolveAtom(dict[PdfValidator.NAME_ColorSpace]);
            }

            NameAtom colorSpaceName = colorSpaceAtom as NameAtom;

            // A color space that is not a name, such as an array, gets no resource check here.
            if (colorSpaceName == null)
            {
                return null;
            }

            string csn = colorSpaceName.Text;

            // Device color spaces, and their inline abbreviations, are accepted without a resource
            // lookup.
            if (csn == PdfValidator.NAME_DeviceRGB || csn == PdfValidator.NAME_RGB || csn == PdfValidator.NAME_DeviceCMYK || csn == PdfValidator.NAME_CMYK || csn == PdfValidator.NAME_DeviceGray || csn == PdfValidator.NAME_G)
            {
                return null;
            }

            // Any other name must exist in the ColorSpace resources. For example, /CS /CS0 with no
            // CS0 entry returns the unknown color space resource error.
            colorSpaceAtom = Resources.ResolveAtom(ResourceType.ColorSpace, csn);

            if (PdfValidator.IsNullResolved(colorSpaceAtom))
            {
                return Res.PdfAUnknownColorSpaceResource;
            }

            return null;
        }

        /// <summary>Do the specified image xobject.</summary>
        /// <param name="pixmap"></param>
        /// <param name="inline"></param>
        protected override string DoImage(PixMap pixmap, bool inline)
        {
            // Only XObject images are collected, and only when GetImageXObjects is set. Inline
            // images return at once.
            if (inline || !_getImageXObjects)
            {
                return null;
            }

            // The list is created on the first image. Later images are checked with FindIndex
            // using ==, so each PixMap is added once per Validate call.
            if (_imageXObjectList == null || _imageXObjectList.Count <= 0)
            {
                if (_imageXObjectList == null)
                {
                    _imageXObjectList = new List<PixMap>();
                }

                _imageXObjectList.Add(pixmap);
            }
            else
            {
                int index = _imageXObjectList.FindIndex(img =>
                {
                    return img == pixmap;
                });

                if (index < 0)
                {
                    _imageXObjectList.Add(pixmap);
                }
            }

            return null;
        }

        /// <summary>Do the specified form xobject.</summary>
        /// <param name="obj"></param>
        /// <param name="saveState"></param>
        /// <param name="userData"></param>
        protected override string DoFormXObject(StreamObject obj, GraphicsState saveState, FormXObjectUserData userData)
        {
            int objID = obj.ID;
            // A form that the validator cannot resolve to a validation object is skipped, with no
            // error.
            ValidationObject vObj = GetVal().ResolveObj(objID, null);

            if (vObj == null)
            {
                return null;
            }

            ResolverBase resolver;
            DictAtom dict = (DictAtom)obj.Atom;

            // A form with its own Resources is queued with id 0 and null path and resources.
            // Without one, the current resolver's id, path and resources are passed on so that the
            // form is validated with the resources it inherits from the caller.
            if (!PdfValidator.IsNullResolved(Resources.ResolveAtom(dict[PdfValidator.NAME_Resources])))
            {
                GetVal().AddDoFormXObject(vObj, 0, null, null, _useColor);
            }
            else
            {
                // This assumes the active Resources object is a ResolverBase.
                resolver = (ResolverBase)Resources;
                GetVal().AddDoFormXObject(vObj, resolver.Id, resolver.Path, resolver.Resources, _useColor);
            }

            // When GetFormXObjectIds is off, parentID equals objID, so nothing is recorded. When
            // it is on, the id of the object that owns the current stream is compared, so a form
            // that draws itself is not listed.
            int parentID = _getFormXObjectIds ? ((IValidationContentStream)_stream).CurrentValidationObject.Object.ID : objID;

            if (objID != parentID)
            {
                // The list is created with its first id, and later ids are added only if not
                // present. For example, a page that invokes form 40 twice and form 41 once gives
                // [40, 41].
                if (_formXObjectIdList == null)
                {
                    _formXObjectIdList = new List<int>();
                    _formXObjectIdList.Add(objID);
                }
                else if (!_formXObjectIdList.Contains(objID))
                {
                    _formXObjectIdList.Add(objID);
                }
            }

            return null;
        }

        /// <summary>Set the glyph metrics.</summary>
        /// <param name="op"></param>
        protected override string SetGlyphMetrics(ContentOperator op, double wx, double wy, double llx, double lly, double urx, double ury)
        {
            // Only the first metrics operator of a Type 3 glyph is recorded. Non-glyph streams
            // start at 2, and any recorded state also lands here.
            if (_hasGlyphMetrics != 0)
            {
                return null;
            }

            // A bounds operator sets state 2. Any other operator sets state 1 and keeps its
            // horizontal width for GlyphWidth.
            if (op == ContentOperator.SetGlyphWidthBounds)
            {
                _hasGlyphMetrics = 2;
            }
            else
            {
                _hasGlyphMetrics = 1;
                _glyphWidth = wx;
            }

            return null;
        }

        /// <summary>Get GS operator error.</summary>
        /// <param name="reader"></param>
        /// <param name="opString"></param>
        private string PdfGSOperator(ContentStream reader, string opString)
        {
            string gsName;

            // Get the GS name from the stream

            if (!reader.ReadOperandName(out gsName))
            {
                // A missing or non-name operand is reported through CheckOperandError, and null is
                // returned so that the caller adds no second error.
                CheckOperandError(reader, opString);

                return null;
            }

            // Resolve

            ResourceResolver.ResourcePath resourcePath;
            // The gs operand names an entry in the ExtGState resources of the current resource
            // scope.
            Atom atom = Resources.ResolveAtom(ResourceType.ExtGState, gsName, out resourcePath);

            DictAtom dict = atom as DictAtom;

            // Only a null resolution is an error. A resolved value that is not a dictionary
            // returns null without marking transparency.
            if (dict == null)
            {
                return PdfValidator.IsNullResolved(atom) ? Res.PdfExtGStateNotFoundInResources : null;
            }

            // BM

            atom = Resources.ResolveAtom(dict[PdfValidator.NAME_BM]);

            // A BM value that resolves to a dictionary marks transparency and ends the check.
            if (atom is DictAtom)
            {
                _hasTransparency = true;

                return null;
            }

            // Stroke alpha CA is checked first, and fill alpha ca only when CA does not mark
            // transparency. For example, CA 1 with ca 0.99 still marks transparency, while a
            // missing or non-numeric value counts as opaque.
            NumAtom num = Resources.ResolveAtom(dict[PdfValidator.NAME_CA]) as NumAtom;

            if (num != null && num.Real < 1)
            {
                _hasTransparency = true;
            }
            else
            {
                num = Resources.ResolveAtom(dict[PdfValidator.NAME_ca]) as NumAtom;

                if (num != null && num.Real < 1)
                {
                    _hasTransparency = true;
                }
            }

            // Once alpha has marked transparency, the soft mask is not examined.
            if (_hasTransparency)
            {
                return null;
            }

            atom = Resources.ResolveAtom(dict[PdfValidator.NAME_SMask]);

            // A soft mask name other than None marks transparency. An array is scanned until its
            // first element that resolves to a name, and that element alone decides. A value of
            // any other type marks nothing here.
            if (atom != null)
            {
                NameAtom nameAtom = atom as NameAtom;

                if (nameAtom != null && nameAtom.Text != PdfValidator.NAME_None)
                {
                    _hasTransparency = true;
                }
                else
                {
                    ArrayAtom arrayAtom = atom as ArrayAtom;

                    if (arrayAtom != null)
                    {
                        for (int i = 0, count = arrayAtom.Count; i < count; i++)
                        {
                            nameAtom = Resources.ResolveAtom(arrayAtom[i]) as NameAtom;

                            if (nameAtom != null)
                            {
                                if (nameAtom.Text != PdfValidator.NAME_None)
                                {
                                    _hasTransparency = true;
                                }

                                break;
                            }
                        }
                    }
                }
            }
            // Transparency is never returned as an error string; callers read HasTransparency
            // instead.
            return null;
        }
    }

    /// <summary>PdfA doc read.</summary>
    internal static class PdfADocRead
    {
        /// <summary>Doc provider interface.</summary>
        public interface IDocProvider
        {
            /// <summary>NDoc.</summary>
            NDoc NDoc { get; }

            /// <summary>Make doc.</summary>
            Doc MakeDoc();

            /// <summary>Complete.</summary>
            /// <param name="validator"></param>
            void Complete(PdfAValidator validator);

            /// <summary>Final.</summary>
            /// <param name="hasExc"></param>
            void Final(bool hasExc);
        }

        /// <summary>Doc source interface.</summary>
        public interface IDocSource
        {
            /// <summary>Ready.</summary>
            /// <param name="doc"></param>
            void Ready(NDoc doc);

            /// <summary>Read doc.</summary>
            /// <param name="doc"></param>
            /// <param name="validator"></param>
            /// <param name="outErr"></param>
            void ReadDoc(NDoc doc, PdfAValidator validator, out string outErr);

            /// <summary>Read complete.</summary>
            void ReadComplete();
        }

        /// <summary>File doc source.</summary>
        public struct FilePathSource : IDocSource
        {
            /// <summary>Flags.</summary>
            public int Flags;

            /// <summary>Password.</summary>
            public string Password;

            /// <summary>Start at revision.</summary>
            public int StartAtRevision;

            /// <summary>Path.</summary>
            public string Path;

            /// <summary>Ready.</summary>
            /// <param name="doc"></param>
            public void Ready(NDoc doc)
            {
            }

            /// <summary>Read doc.</summary>
            /// <param name="doc"></param>
            /// <param name="validator"></param>
            /// <param name="outErr"></param>
            public void ReadDoc(NDoc doc, PdfAValidator validator, out string outErr)
            {
                // Reads the document from the file, using the validator's InvokeDelegate as the
                // callback during the read.
                doc.ReadPath(Path, Password, Flags, StartAtRevision, validator.InvokeDelegate, out outErr);
            }

            /// <summary>Read complete.</summary>
            public void ReadComplete()
            {
            }
        }

        /// <summary>Data doc source.</summary>
        public struct DataSource : IDocSource
        {
            /// <summary>Flags.</summary>
            public int Flags;

            /// <summary>Password.</summary>
            public string Password;

            /// <summary>Start at revision.</summary>
            public int StartAtRevision;

            /// <summary>Data.</summary>
            public byte[] Data;

            /// <summary>Ready.</summary>
            /// <param name="doc"></param>
            public void Ready(NDoc doc)
            {
            }

            /// <summary>Read doc.</summary>
            /// <param name="doc"></param>
            public void ReadDoc(NDoc doc, PdfAValidator validator, out string outErr)
            {
                // Reads from the byte array, passing the validator's delegate the same way
                // FilePathSource does.
                doc.ReadData(Data, -1, Password, Flags, StartAtRevision, validator.InvokeDelegate, out outErr);
            }

            /// <summary>Read complete.</summary>
            public void ReadComplete()
            {
            }
        }

        /// <summary>Stream doc source.</summary>
        public struct StreamSource : IDocSource
        {
            /// <summary>Flags.</summary>
            public int Flags;

            /// <summary>Password.</summary>
            public string Password;

            /// <summary>Start at revision.</summary>
            public int StartAtRevision;

            /// <summary>Stream.</summary>
            public System.IO.Stream Stream;

            /// <summary>Adopt mem stream.</summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private MemStream _adoptMemStream;

            /// <summary>Own mem stream.</summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private MemStream _ownMemStream;

            /// <summary>Adopt address.</summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private System.IntPtr _adoptAddress;

            /// <summary>Copy.</summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private byte[] _copy;

            /// <summary>Copy end.</summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _copyEnd;

            /// <summary>Ready.</summary>
            /// <param name="doc"></param>
            public void Ready(NDoc doc)
            {
                // length stays -1 for streams that cannot seek. For seekable streams, the
                // comparison sets it to PdfMaxLen as a side effect.
                long length = -1;

                if (Stream.CanSeek)
                {
                    // A seekable stream with more bytes left than the document's maximum length is
                    // rejected before anything is copied.
                    if (Stream.Length - Stream.Position > (length = doc.PdfMaxLen))
                    {
                        throw PDFException.Create(Res.TooFarInFile);
                    }
                }

                // A MemStream is read in place. Its buffer address is saved so that ReadComplete
                // can write it back after the read.
                _adoptMemStream = Stream as MemStream;

                if (_adoptMemStream != null)
                {
                    _adoptAddress = _adoptMemStream.P;
                }

                if (_adoptMemStream == null)
                {
                    long bytesLeftInStream = Stream.CanSeek ? Stream.Length - Stream.Position : -1;

                    // Up to 32768 remaining bytes from a seekable, non-MemStream source are copied
                    // into a plain byte array.
                    if (bytesLeftInStream >= 0 && bytesLeftInStream <= 32768)
                    {
                        _copy = new byte[bytesLeftInStream];

                        _copyEnd = Stream.Read(_copy, 0, _copy.Length);

                        int bytesRead = _copyEnd;

                        // Read may return fewer bytes than asked, so reading repeats until the
                        // array is full. A read that returns 0 stops the copy early, and _copyEnd
                        // keeps the count actually read; for example, 10000 bytes left with a
                        // first read of 4096 takes a second read for the other 5904.
                        while (_copyEnd < _copy.Length)
                        {
                            if (bytesRead <= 0)
                            {
                                return;
                            }

                            bytesRead = Stream.Read(_copy, _copyEnd, _copy.Length - _copyEnd);

                            _copyEnd += bytesRead;
                        }
                    }
                    else
                    {
                        // Larger or non-seekable streams are copied into an owned MemStream. An
                        // unknown size of -1 becomes an initial capacity of 0.
                        _ownMemStream = new MemStream(Math.Max(0, bytesLeftInStream));

                        // For non-seekable streams the copy is capped at PdfMaxLen, since the
                        // earlier length check could not run.
                        if (length < 0)
                        {
                            length = doc.PdfMaxLen;
                        }

                        FileUtils.StreamToStream(Stream, _ownMemStream, bytesLeftInStream, length);

                        // The owned copy is rewound and set as the adopted stream, so ReadDoc and
                        // ReadComplete handle it the same way as a caller's MemStream.
                        _ownMemStream.Position = 0;

                        _adoptAddress = _ownMemStream.P;
                        _adoptMemStream = _ownMemStream;
                    }
                }
            }

            /// <summary>Read doc.</summary>
            /// <param name="doc"></param>
            /// <param name="validator"></param>
            /// <param name="outErr"></param>
            public void ReadDoc(NDoc doc, PdfAValidator validator, out string outErr)
            {
                // _copyEnd is passed so that only the bytes actually filled are read, even if the
                // stream ended early.
                if (_copy != null)
                {
                    doc.ReadData(_copy, _copyEnd, Password, Flags, StartAtRevision, validator.InvokeDelegate, out outErr);
                }
                else
                {
                    // The address is passed by ref and may be updated by the read. The value 2 is
                    // ORed into the flags only when the buffer is the internal copy, not the
                    // caller's own stream.
                    doc.ReadDataAdopt(ref _adoptAddress, _adoptMemStream.Position, _adoptMemStream.Length, Password, _adoptMemStream != Stream ? Flags | 2 : Flags, StartAtRevision, validator.InvokeDelegate, out outErr);
                }
            }

            /// <summary>Read complete.</summary>
            public void ReadComplete()
            {
                // Read calls this method both after ReadDoc and in its finally block. Clearing
                // each field makes the second call do nothing.
                _copy = null;

                if (_adoptMemStream != null)
                {
                    // The possibly updated address is written back before the stream is disposed
                    // or given back. Only the internal copy is disposed; the caller's own
                    // MemStream is left open.
                    _adoptMemStream.P = _adoptAddress;

                    if (_adoptMemStream != Stream)
                    {
                        _adoptMemStream.Dispose();
                    }

                    _adoptMemStream = null;
                    _ownMemStream = null;
                }
                else if (_ownMemStream != null)
                {
                    // Releases an owned stream that was not set as the adopted stream.
                    _ownMemStream.Dispose();
                    _ownMemStream = null;
                }
            }
        }

        /// <summary>Read.</summary>
        /// <param name="docProvider"></param>
        /// <param name="docSource"></param>
        /// <param name="outErr"></param>
        public static void Read<DocProviderT, DocSourceT>(ref DocProviderT docProvider, ref DocSourceT docSource, PdfALevel pdfaLevel, out string outErr)
            where DocProviderT : struct, IDocProvider
            where DocSourceT : struct, IDocSource

        {
            // Both structs are passed by ref, so the buffers and addresses set in Ready are still
            // there for ReadDoc and ReadComplete; a copy would lose them.
            bool success = false;
            PdfAValidator pdfaValidator = null;

            try
            {
                NDoc doc = docProvider.NDoc;

                // Ready runs before the validator exists, so a stream that is too long throws
                // without creating one.
                docSource.Ready(doc);

                pdfaValidator = new PdfAValidator(docProvider.MakeDoc(), pdfaLevel);

                docSource.ReadDoc(doc, pdfaValidator, out outErr);

                // A read error returns early. The finally block still releases buffers, disposes
                // the validator and calls Final with true.
                if (outErr != null)
                {
                    return;
                }

                // Buffers are released before Complete runs, so Complete receives a validator
                // whose read is finished.
                docSource.ReadComplete();

                docProvider.Complete(pdfaValidator);

                success = true;
            }
            finally
            {
                docSource.ReadComplete();

                if (pdfaValidator != null)
                {
                    pdfaValidator.Dispose();
                }

                // Final receives true when an exception was thrown or a read error was returned,
                // and false only after Complete has succeeded.
                docProvider.Final(!success);
            }
        }
    }
}
