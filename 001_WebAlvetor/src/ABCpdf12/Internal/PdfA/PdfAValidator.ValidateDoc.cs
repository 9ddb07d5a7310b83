/*
 * Checks a loaded document against the selected PDF/A part and records every problem through the
 * AddError methods rather than by throwing. It starts by queueing the catalog, or the
 * cross-reference stream, and draining a queue of object/definition contexts. The later phases
 * then read instance collections after that queue is empty: metadata streams, page contents,
 * content streams, embedded files and Type 3 fonts. Those phases check XMP metadata, scan content
 * streams, spread transparency from form XObjects up to the pages that use them, match Type 3
 * glyph widths, validate embedded PDFs by running a nested validator, and check embedded font
 * glyph coverage. They finish by testing raw stream data and, for Part 1, checking device colour
 * use against the default ICC profile.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal.ManagedResource;
using WebAlvetor.ABCpdf12.Internal.Render;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal.PdfValidation;
using WebAlvetor.ABCpdf12.Internal.PDFSchema;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal.PdfA {
	internal partial class PdfAValidator : PdfValidator {
        /// <summary>
        /// Takes no arguments and reports only through error methods. It returns early, skipping
        /// all later phases, when the page count is zero or less or when the current page ID does
        /// not name a Page. In Part 1 it also returns when device colour needs a default ICC object
        /// that cannot be resolved.
        /// </summary>
        private void ValidateDoc() {
            // Earlier results and every object's pending contexts are cleared first, so calling
            // this again on the same validator does not re-validate stale contexts.
            ClearValidation();
            foreach (ValidationObject obj in _objects.Values) {
                obj.ClearContext();
            }
            bool indirectRefUsedByDirectValue = false;
            // The flag filled here is passed on with the root when the catalog is enqueued, on
            // either of the two branches below.
            ValidationObject valRoot = ResolveObj(_doc.Root, null, ref indirectRefUsedByDirectValue);

            // The catalog object is validated before the page checks, so it is checked even when
            // the method then stops because the document has no pages.
            ValidateObject(valRoot.Object);
            if (_doc.PageCount <= 0) {
                AddErrorGlobalMessage(PdfAClause.None, Res.Get(-1438720092));
                return;
            }
            // _doc.Page is used as an object ID into the object soup. Anything other than a Page
            // ends validation, because the content stream validator created below needs a page.
            Page page = _doc.ObjectSoup[_doc.Page] as Page;
            if (page == null) {
                AddErrorGlobalMessage(PdfAClause.None, Res.Get(-1438720034));
                return;
            }
            // Later steps read glyph widths through this validator's Page property, so every font
            // check is tied to this page.
            _contentStreamValidator = new PdfAContentStreamValidator(page);
            // Stays false unless an output intent entry matches the value tested below. Part 2 and
            // 3 build the page transparency map only while this is false.
            bool containsOutputIntents = false;
            if (IsPdfAPart2Or3 || IsPdfAPart1) {
                // The number of output intent entries is read from the root. A count of zero or
                // less skips the loop.
                int outputIntentCount = _doc.GetInfoInt(_doc.Root, Res.Get(-1438720001));
                for (int i = 0; i < outputIntentCount; i++) {
                    // Each entry is addressed by a key made of a prefix, the index as text and a
                    // suffix. For index 2 the key is prefix + "2" + suffix.
                    string outputIntentItem = i.ToString();
                    if (_doc.GetInfo(_doc.Root, Res.Get(-1438720237) + outputIntentItem + Res.Get(-1438720246)) == Res.Get(-1438917656)) {
                        // The flag is set as soon as the entry's value matches, even if no profile
                        // object resolves for it.
                        containsOutputIntents = true;
                        int destOutputProfile = _doc.GetInfoInt(_doc.Root, Res.Get(-1438720237) + outputIntentItem + Res.Get(-1438720197));
                        // A profile ID of 0 means there is no object to resolve, so no signal is
                        // raised for this entry.
                        ValidationObject valiD = destOutputProfile == 0 ? null : ResolveObj(destOutputProfile, null);
                        IccProfile iccProfile = valiD == null ? null : valiD.Object as IccProfile;
                        if (iccProfile != null) {
                            string signature = iccProfile.ColorSpaceSignature;
                            // A profile whose colour space signature equals one of two signature
                            // strings raises global signal 3 or 4. Setting i to the count then
                            // ends the loop, so only the first matching profile signals.
                            if (signature == Res.Get(-1438762152)) {
                                SignalGlobal(valiD, ExistenceSignal.NewGlobal(3));
                                i = outputIntentCount;
                            } else if (signature == Res.Get(-1438762162)) {
                                SignalGlobal(valiD, ExistenceSignal.NewGlobal(4));
                                i = outputIntentCount;
                            }
                        }
                    }
                }
            }
            ValidationObject valT = null;
            // When there is no cross-reference stream, or the source version is below 1.5, the
            // catalog is queued directly. A version 1.4 file goes this way even if it has an xref
            // stream.
            if (!_hasXRefStream || _sourceDoc.MajorVersion < 1 || (_sourceDoc.MajorVersion == 1 && _sourceDoc.MinorVersion < 5)) {
                valRoot.AddContext(new ValidationContext(PdfAObjectDefinitions.GetDef(PdfObjectType.Catalog), valRoot.Atom));
                EnqueueValidation(valRoot, indirectRefUsedByDirectValue);
            } else {
                // Otherwise the trailer stream is validated as an XRef object and always enqueued
                // with true.
                StreamObject t = _doc.ObjectSoup.GetTrailer(_cache.Invoke);
                if (t == null) {
                    AddErrorGlobalMessage(PdfAClause.None, Res.Get(-1438720166));
                } else {
                    valT = new ValidationObject(t);
                    valT.AddContext(new ValidationContext(PdfAObjectDefinitions.GetDef(PdfObjectType.XRef), valT.Atom));
                    EnqueueValidation(valT, true);
                }
                // The trailer's root reference is compared with the document root. If it is
                // missing (ID 0) or points elsewhere, an error is recorded and the catalog is
                // queued directly, so it is still validated.
                DictAtom t2 = valT == null ? null : valT.Atom as DictAtom;
                RefAtom rootAtom = t2 == null ? null : t2[Res.Get(-1438913678)] as RefAtom;
                int t3 = rootAtom == null ? 0 : rootAtom.ID;
                if (t3 == 0 || t3 != _doc.Root) {
                    if (valRoot == null) {
                        AddErrorGlobalMessage(PdfAClause.None, Res.Get(-1438723146));
                    } else {
                        AddErrorGlobalMessage(PdfAClause.None, Res.Get(-1438720157));
                        valRoot.AddContext(new ValidationContext(PdfAObjectDefinitions.GetDef(PdfObjectType.Catalog), valRoot.Atom));
                        EnqueueValidation(valRoot, indirectRefUsedByDirectValue);
                    }
                }
            }

            // Work queue: the head object stays queued until all of its contexts are processed.
            // ValidationCount is re-checked after each dequeue, so objects added while validating
            // are also drained.
            while (ValidationCount > 0) {
                ValidationObject obj = PeekValidation();
                ValidationContext c;
                while (obj.NextContext(out c)) {
                    // GetDef may narrow a generic definition to a more specific one for this
                    // object. In that case a new context is appended to the same object and
                    // handled in a later turn of the inner loop, instead of validating against the
                    // generic definition.
                    ObjectDef ddef = GetDef(c.Def, NewResolver(c), obj.Object, obj.Atom, c.DefScope == null ? null : c.DefScope.Parent);
                    if (ddef != c.Def) {
                        obj.AddContext(new ValidationContext(c, ddef));
                    } else {
                        ValidateObject(new FormatObjectDef(ddef, obj.Object, c), PdfAClause.None, obj.Atom, obj, null);
                    }
                    // Each context is marked done whether it was validated or replaced, so
                    // NextContext moves forward and the inner loop ends.
                    obj.SetNextValidated();
                }
                DequeueValidation();
            }
            // The name and info trees hanging from the catalog are checked only after every queued
            // object has been validated.
            ValidateNameInfoTree(valRoot.Atom as DictAtom, true);

            // Keyed by stream object ID. Object streams are counted with false and all other
            // stream kinds with true. At the end, only IDs whose count is above zero have their
            // raw data tested and released.
            KeyValueList<int, int> contextCounts = new KeyValueList<int, int>(_objStreams.Count);
            List<IndirectObject> requiredObjList = new List<IndirectObject>();
            for (int i = 0; i < _objStreams.Count; i++) {
                UpdateContextCount(contextCounts, _objStreams[i].VObj.Object.ID, false);
            }
            for (int i = 0; i < _metadataStreams.Count; i++) {
                UpdateContextCount(contextCounts, _metadataStreams[i].VObj.Object.ID, true);
            }
            // Page contents and other content streams may be absent, so these lists are
            // null-checked. The object-stream and metadata lists are not.
            if (_pageContents != null) {
                for (int i = 0; i < _pageContents.Count; i++) {
                    ContentsData d = _pageContents[i];
                    for (int j = 0; j < d.Objects.Length; j++) {
                        UpdateContextCount(contextCounts, d.Objects[j].ID, true);
                    }
                }
            }
            if (_contentStreams != null) {
                for (int i = 0; i < _contentStreams.Count; i++) {
                    UpdateContextCount(contextCounts, _contentStreams[i].VObj.Object.ID, true);
                }
            }
            if (_embeddedPdfADatas != null) {
                for (int i = 0; i < _embeddedPdfADatas.Count; i++) {
                    UpdateContextCount(contextCounts, _embeddedPdfADatas[i].VObj.Object.ID, true);
                }
            }
            // Objects whose raw stream data a step needs are collected here. ClearRequiredObjList
            // runs before each metadata stream, content stream or embedded file, so the list
            // covers only the current item.
            Action<IndirectObject> requireRawStreamData = requiredObjList.Add;
            // XMP checks run only for the three PDF/A parts and only when metadata streams exist.
            if ((IsPdfAPart2Or3 || IsPdfAPart1) && _metadataStreams.Count > 0) {
                DictAtom xrefDict = null;
                DictAtom trailerDict = null;
                for (int i = 0; i < _metadataStreams.Count; i++) {
                    ClearRequiredObjList(requiredObjList);
                    MetadataData d = _metadataStreams[i];
                    // For Part 1 document-level metadata, the trailer dictionary is located once,
                    // from the validated XRef stream or from the classic trailer. The xrefDict ==
                    // null guard stops the lookup from repeating once it has succeeded.
                    if (IsPdfAPart1 && d.IsDocLevel && xrefDict == null) {
                        if (valT != null) {
                            xrefDict = valT.Atom as DictAtom;
                        } else if (!_hasXRefStream) {
                            StreamObject t = _doc.ObjectSoup.GetTrailer(_cache.Invoke);
                            if (t != null) {
                                xrefDict = t.Atom as DictAtom;
                            }
                        }
                        // trailerDict is the dictionary that a trailer entry resolves to. When it
                        // stays null, document-level metadata falls back to the plain call below.
                        trailerDict = xrefDict == null ? null : Resolve(xrefDict[Res.Get(-1438913916)], null) as DictAtom;
                    }
                    // Bit 1 marks document-level metadata, and bit 2 is added when _level is
                    // non-zero. Document-level with _level 2 gives 3; stream-level metadata always
                    // gives 0.
                    int valFlags = 0;
                    if (d.IsDocLevel) {
                        valFlags |= 1;
                        if (_level != 0) {
                            valFlags |= 2;
                        }
                    }
                    // The message prefix passed to the native XMP check depends on the part: one
                    // string for Part 3, one for Part 2 and one otherwise.
                    string msg = IsPdfAPart3 ? Res.Get(-1438720297) : IsPdfAPart2 ? Res.Get(-1438720351) : Res.Get(-1438720325);
                    if (!d.IsDocLevel || trailerDict == null) {
                        // Without trailer values, a fixed suffix is appended and the check runs on
                        // the XMP alone. Its return value replaces msg.
                        msg = d.VObj.Object.mIndirectObject.InvokeMethod(ObjectMethod.ValidateXMP, 0, valFlags, msg + Res.Get(-1438720291));
                    } else {
                        // Eight values are read from the trailer dictionary so the native check
                        // can compare them with the XMP.
                        string ti = GetInfo(trailerDict, Res.Get(-1438919840));
                        string cr = GetInfo(trailerDict, Res.Get(-1438920044));
                        string au = GetInfo(trailerDict, Res.Get(-1438970588));
                        string pr = GetInfo(trailerDict, Res.Get(-1438920039));
                        string cd = GetInfo(trailerDict, Res.Get(-1438920056));
                        string md = GetInfo(trailerDict, Res.Get(-1438920006));
                        string keywords = GetInfo(trailerDict, Res.Get(-1438969898));
                        string subject = GetInfo(trailerDict, Res.Get(-1438969948));
                        // Each value gets its own handle, filled by InjectLocalizedString.
                        GCHandle gcHndTi = new GCHandle();
                        GCHandle gcHndCr = new GCHandle();
                        GCHandle gcHndAu = new GCHandle();
                        GCHandle gcHndPr = new GCHandle();
                        GCHandle gcHndCd = new GCHandle();
                        GCHandle gcHndMd = new GCHandle();
                        GCHandle gcHndKeywords = new GCHandle();
                        GCHandle gcHndSubject = new GCHandle();
                        try {
                            // The eight injected strings are joined by the same separator in a
                            // fixed order: the first six keys, then keywords, then subject.
                            msg = d.VObj.Object.mIndirectObject.InvokeMethod(ObjectMethod.ValidateXMP, 0, valFlags, msg + InjectLocalizedString(ti, ref gcHndTi) + Res.Get(-1438961639) + InjectLocalizedString(cr, ref gcHndCr) + Res.Get(-1438961639) + InjectLocalizedString(au, ref gcHndAu) + Res.Get(-1438961639) + InjectLocalizedString(pr, ref gcHndPr) + Res.Get(-1438961639) + InjectLocalizedString(cd, ref gcHndCd) + Res.Get(-1438961639) + InjectLocalizedString(md, ref gcHndMd) + Res.Get(-1438961639) + InjectLocalizedString(keywords, ref gcHndKeywords) + Res.Get(-1438961639) + InjectLocalizedString(subject, ref gcHndSubject));
                        } finally {
                            // Only allocated handles are freed. The finally block releases them
                            // even when the native call throws.
                            if (gcHndTi.IsAllocated) {
                                SafeUtils.GCHandle_Free(ref gcHndTi);
                            }
                            if (gcHndCr.IsAllocated) {
                                SafeUtils.GCHandle_Free(ref gcHndCr);
                            }
                            if (gcHndAu.IsAllocated) {
                                SafeUtils.GCHandle_Free(ref gcHndAu);
                            }
                            if (gcHndPr.IsAllocated) {
                                SafeUtils.GCHandle_Free(ref gcHndPr);
                            }
                            if (gcHndCd.IsAllocated) {
                                SafeUtils.GCHandle_Free(ref gcHndCd);
                            }
                            if (gcHndMd.IsAllocated) {
                                SafeUtils.GCHandle_Free(ref gcHndMd);
                            }
                            if (gcHndKeywords.IsAllocated) {
                                SafeUtils.GCHandle_Free(ref gcHndKeywords);
                            }
                            if (gcHndSubject.IsAllocated) {
                                SafeUtils.GCHandle_Free(ref gcHndSubject);
                            }
                        }
                    }
                    // Any result other than the expected string marks this metadata stream as
                    // needing its raw data. The result is then parsed into errors, whatever it
                    // contains.
                    if (msg != Res.Get(-1438720265)) {
                        requireRawStreamData(d.VObj.Object);
                    }
                    EnumMetadataErrors(msg, d.IsDocLevel, d.VObj);
                }
            }
            // The font map and the three device colour signals are set up only for PDF/A parts.
            // Signals 0 to 2 are used here, and 3 and 4 were used for output intent profiles.
            Dictionary<string, PdfAContentStreamValidator.FontData> fontMap = null;
            if (IsPdfAPart2Or3 || IsPdfAPart1) {
                fontMap = new Dictionary<string, PdfAContentStreamValidator.FontData>();
                _contentStreamValidator.FontMap = fontMap;
                _contentStreamValidator.DeviceGraySignal = ExistenceSignal.NewGlobal(0);
                _contentStreamValidator.DeviceRGBSignal = ExistenceSignal.NewGlobal(1);
                _contentStreamValidator.DeviceCMYKSignal = ExistenceSignal.NewGlobal(2);
                _contentStreamValidator.UseColor = PdfColorProcessing.Color;
            }
            // Page transparency is tracked only for Part 2 or 3 documents without a matching
            // output intent. Otherwise the map stays null and every transparency branch below is
            // skipped.
            SortedDictionary<int, int> pageTransparencyMap = IsPdfAPart2Or3 && !containsOutputIntents ? new SortedDictionary<int, int>() : null;
            SortedDictionary<int, int[]> xobjectMap = null;

            // Page map values. Adding Present to Unchecked gives 6, and only entries exactly equal
            // to 2 are reported at the end.
            const int PageTransparent_NotPresent = 0;
            const int PageTransparent_Present = 2;
            const int PageTransparent_Unchecked = 4;

            // XObject map flag bits held in element 0 of each form's array: 1 means scanned
            // without transparency, 2 means transparency found, and 3 sets both.
            const int XObjectTransparent_Checked = 1;
            const int XObjectTransparent_Present = 2;
            const int XObjectTransparent_Mask = 3;

            // Builds xobjectMap. Each form ID maps to an int array whose element 0 holds the flags
            // and whose later elements are IDs of pages or forms that use it.
            XObjectMapBuilder mapBuilder = new XObjectMapBuilder();
            // _validationPass is 1 while page contents are scanned, 2 while other content streams
            // are scanned, and 0 afterwards.
            _validationPass = 1;
            ObjectDef contentStreamObjDef = null;
            for (int i = 0; i < (_pageContents == null ? 0 : _pageContents.Count); i++) {
                ClearRequiredObjList(requiredObjList);
                _contentStreamIndex = i;
                ContentsData d = _pageContents[i];
                // A content stream that cannot be created is skipped and records nothing in the
                // transparency map.
                ContentStream s = d.NewContentStream(this, requireRawStreamData);
                if (s == null) {
                    continue;
                }

                if (pageTransparencyMap != null) {
                    bool checkingThisPage = false;
                    // A page is scanned for transparency only if it has an ID and a certain page
                    // entry resolves to null or is missing. Page ID 0 is never scanned.
                    if (d.PageId != 0) {
                        checkingThisPage = true;
                        ValidationObject valiD = ResolveObj(d.PageId, null);
                        DictAtom pageD = valiD == null ? null : valiD.Atom as DictAtom;
                        if (pageD != null && !IsNullResolved(Resolve(pageD[Res.Get(-1438947672)], null))) {
                            checkingThisPage = false;
                        }
                    }
                    _contentStreamValidator.CheckTransparency = checkingThisPage;
                    _contentStreamValidator.GetFormXObjectIds = checkingThisPage;
                    _contentStreamValidator.GetImageXObjects = checkingThisPage;
                }

                // Reset the resource resolver, since it may have been destroyed.
                _contentStreamValidator.Resources = d.NewResourceResolver(_cache.ResolveObj);

                // The Contents definition is looked up once and reused for every page.
                if (contentStreamObjDef == null) {
                    contentStreamObjDef = PdfAObjectDefinitions.GetDef(PdfObjectType.Contents);
                }
                _contentStreamValidator.Validate(contentStreamObjDef, s);

                // After each page scan, the page, or every ID in its PageIdList, gets one entry.
                // SortedDictionary.Add throws on a duplicate key, so each page ID may be recorded
                // only once across both loops.
                if (pageTransparencyMap != null) {
                    if (!_contentStreamValidator.CheckTransparency) {
                        if (d.PageId != 0) {
                            if (d.PageIdList == null) {
                                pageTransparencyMap.Add(d.PageId, PageTransparent_Unchecked);
                            } else {
                                for (int j = 0; j < d.PageIdList.Count; j++) {
                                    pageTransparencyMap.Add(d.PageIdList[j], PageTransparent_Unchecked);
                                }
                            }
                        }
                    } else if (_contentStreamValidator.HasTransparency) {
                        if (d.PageIdList == null) {
                            pageTransparencyMap.Add(d.PageId, PageTransparent_Present);
                        } else {
                            for (int j = 0; j < d.PageIdList.Count; j++) {
                                pageTransparencyMap.Add(d.PageIdList[j], PageTransparent_Present);
                            }
                        }
                    } else {
                        // A page without transparency records the form XObjects it draws, so a
                        // later form found transparent can mark the page through the map.
                        List<int> xObjectList = _contentStreamValidator.FormXObjectIdList;
                        if (d.PageIdList == null) {
                            pageTransparencyMap.Add(d.PageId, PageTransparent_NotPresent);
                            if (xObjectList != null && xObjectList.Count > 0) {
                                mapBuilder.AddMappings(ref xobjectMap, xObjectList, d.PageId, d.PageIdList);
                            }
                        } else {
                            for (int j = 0; j < d.PageIdList.Count; j++) {
                                pageTransparencyMap.Add(d.PageIdList[j], PageTransparent_NotPresent);
                                if (xObjectList != null && xObjectList.Count > 0) {
                                    mapBuilder.AddMappings(ref xobjectMap, xObjectList, d.PageId, d.PageIdList);
                                }
                            }
                        }
                    }
                }
            }
            _validationPass = 2;

            // Only Type 3 fonts whose widths are not already inconsistent take part in the glyph
            // width check.
            int glyphCount = 0;
            if (IsPdfAPart2Or3 || IsPdfAPart1) {
                if (_type3Fonts != null) {
                    for (int i = 0; i < _type3Fonts.Count; i++) {
                        Type3FontInfo fontInfo = _type3Fonts[i];
                        if (!fontInfo.WidthsInconsistent) {
                            glyphCount += fontInfo.Glyphs.Count;
                        }
                    }
                }
            }
            int[] glyphIds = null;
            Type3GlyphItem[] glyphItems = null;
            if (glyphCount > 0) {
                // The arrays are parallel: glyphIds holds each glyph's description stream ID and
                // glyphItems its width, font and name.
                glyphIds = new int[glyphCount];
                glyphItems = new Type3GlyphItem[glyphCount];
                int glyphIndex = 0;
                for (int i = 0; i < _type3Fonts.Count; i++) {
                    Type3FontInfo fontInfo = _type3Fonts[i];
                    if (!fontInfo.WidthsInconsistent) {
                        foreach (KeyValuePair<string, Type3FontInfo.Glyph> glyph in fontInfo.Glyphs) {
                            glyphIds[glyphIndex] = glyph.Value.DescriptionId;
                            glyphItems[glyphIndex].Assign(glyph.Value.Width, fontInfo, glyph.Key);
                            glyphIndex++;
                        }
                    }
                }
                // Sorting both arrays by stream ID groups the glyphs that share one description
                // stream, which lets the binary search below find them.
                Array.Sort(glyphIds, glyphItems);
            }

            // No content streams skips the loop (int.MaxValue). Without a transparency map, one
            // plain pass 2 validates every stream. Otherwise pass 0 scans streams bound to pages,
            // pass 1 scans forms reached by a mapping, and pass 2 scans the remaining forms
            // without transparency checks.
            int pass = _contentStreams == null ? int.MaxValue : pageTransparencyMap == null ? 2 : 0;
            while (pass < 3) {
                bool newMappingsFound = false;
                for (int i = 0; i < _contentStreams.Count; i++) {
                    ClearRequiredObjList(requiredObjList);
                    ContentStreamData d = _contentStreams[i];
                    int[] mapInfo = null;
                    bool transparent = false;
                    if (pass == 0) {
                        // Pass 0 handles only streams that belong to a page. Transparency is
                        // checked only when the same page entry tested above is missing or null.
                        if (d.PageId == 0) continue;

                        bool pageTransparent = true;
                        ValidationObject valiD = ResolveObj(d.PageId, null);
                        DictAtom pageD = valiD == null ? null : valiD.Atom as DictAtom;
                        if (pageD != null && !IsNullResolved(Resolve(pageD[Res.Get(-1438947672)], null))) {
                            pageTransparent = false;
                        }
                        if (xobjectMap != null) {
                            xobjectMap.TryGetValue(d.VObj.Object.ID, out mapInfo);
                        }

                        _contentStreamValidator.CheckTransparency = pageTransparent;
                        _contentStreamValidator.GetFormXObjectIds = pageTransparent;
                        _contentStreamValidator.GetImageXObjects = pageTransparent;
                    } else if (pass == 1) {
                        // Pass 1 handles only free-standing forms that appear in xobjectMap with
                        // flags still 0, so each form is scanned once even when the pass repeats.
                        if (d.PageId != 0) continue;

                        if (xobjectMap != null) {
                            xobjectMap.TryGetValue(d.VObj.Object.ID, out mapInfo);
                        }
                        if (mapInfo == null || mapInfo[0] != 0) continue;

                        // A form whose group dictionary carries the given name value counts as
                        // transparent at once, and its content is not scanned for transparency.
                        if (d.Def.Type == PdfObjectType.FormXObject) {
                            DictAtom d2 = d.VObj.Atom as DictAtom;
                            if (d2 != null) {
                                d2 = Resolve(d2[Res.Get(-1438917432)], null) as DictAtom;
                            }
                            NameAtom d3 = d2 == null ? null : d2[Res.Get(-1438947708)] as NameAtom;
                            if (d3 != null && d3.Text == Res.Get(-1438918546)) {
                                transparent = true;
                            }
                        }
                        _contentStreamValidator.CheckTransparency = !transparent;
                        _contentStreamValidator.GetFormXObjectIds = !transparent;
                        _contentStreamValidator.GetImageXObjects = !transparent;
                    } else if (pageTransparencyMap != null) {
                        if (d.PageId != 0) continue;

                        if (xobjectMap != null) {
                            xobjectMap.TryGetValue(d.VObj.Object.ID, out mapInfo);
                        }
                        // In pass 2 a form already flagged Checked is skipped, since pass 1 has
                        // scanned it; this pass is for the forms not scanned yet.
                        if (mapInfo != null && (mapInfo[0] & XObjectTransparent_Checked) != 0) continue;

                        _contentStreamValidator.CheckTransparency = false;
                        _contentStreamValidator.GetFormXObjectIds = false;
                        _contentStreamValidator.GetImageXObjects = false;
                    }

                    // The index is set before creating the stream, so errors raised during the
                    // scan refer to this stream.
                    _contentStreamIndex = i;
                    ContentStream s = d.NewContentStream(this, requireRawStreamData);
                    if (s != null) {
                        // Reset the resource resolver, since it may have been destroyed.
                        _contentStreamValidator.Resources = d.NewResourceResolver(_cache.ResolveObj);

                        // Each stream carries its own colour mode, replacing the one set for page
                        // contents.
                        _contentStreamValidator.UseColor = d.UseColor;
                        _contentStreamValidator.Validate(d.Def, s);

                        // If this stream is a Type 3 glyph description, the width found in it is
                        // compared with the width each glyph recorded. Matching glyphs are removed
                        // from their font's Glyphs, and fonts that still hold glyphs are reported
                        // later.
                        if (glyphIds != null && _contentStreamValidator.HasGlyphMetrics) {
                            int streamId = d.VObj.Object.ID;
                            // BinarySearch can land anywhere inside a run of equal IDs. For IDs
                            // [5,7,7,7,9] it may return 2, so indexes 2 and 3 are checked forward
                            // and index 1 backward.
                            int found = Array.BinarySearch(glyphIds, streamId);
                            if (found >= 0) {
                                double width = _contentStreamValidator.GlyphWidth;
                                bool consistent = true;
                                for (int g = found; g < glyphIds.Length && glyphIds[g] == streamId; g++) {
                                    if (glyphItems[g].Width != width) {
                                        consistent = false;
                                        break;
                                    }
                                    glyphItems[g].FontInfo.Glyphs.Remove(glyphItems[g].Name);
                                }
                                // The backward scan runs only if the forward scan found no
                                // mismatch. A mismatch leaves the remaining glyphs in place.
                                for (int g = found - 1; consistent && g >= 0 && glyphIds[g] == streamId; g--) {
                                    if (glyphItems[g].Width != width) {
                                        break;
                                    }
                                    glyphItems[g].FontInfo.Glyphs.Remove(glyphItems[g].Name);
                                }
                            }
                        }
                    }

                    // Transparency is found by the scan itself, by a drawn image whose mask entry
                    // resolves to a stream, or by a drawn form already flagged Present.
                    if (_contentStreamValidator.CheckTransparency && !transparent) {
                        transparent = _contentStreamValidator.HasTransparency;

                        List<PixMap> imageXObjects = transparent || !_contentStreamValidator.GetImageXObjects ? null : _contentStreamValidator.ImageXObjectList;
                        if (imageXObjects != null) {
                            for (int j = 0; j < imageXObjects.Count; j++) {
                                DictAtom d2 = imageXObjects[j].Atom as DictAtom;
                                if (d2 != null) {
                                    bool maskIndirect = false;
                                    Atom maskAtom;
                                    ValidationObject valMask = ResolveObj(d2[Res.Get(-1438955795)], null, out maskAtom, ref maskIndirect);
                                    if (valMask != null && valMask.Object is StreamObject) {
                                        transparent = true;
                                        break;
                                    }
                                }
                            }
                        }

                        if (!transparent && xobjectMap != null && _contentStreamValidator.GetFormXObjectIds) {
                            List<int> ids;
                            if ((ids = _contentStreamValidator.FormXObjectIdList) != null) {
                                for (int j = 0; j < ids.Count; j++) {
                                    int id = ids[j];
                                    xobjectMap.TryGetValue(id, out int[] mapInfo2);
                                    if (mapInfo2 != null && ((mapInfo2[0] & XObjectTransparent_Present) != 0)) {
                                        transparent = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (transparent) {
                        // Pages using a transparent stream are marked Present directly.
                        if (d.PageId != 0) {
                            if (d.PageIdList == null) {
                                pageTransparencyMap.Add(d.PageId, PageTransparent_Present);
                            } else {
                                for (int j = 0; j < d.PageIdList.Count; j++) {
                                    pageTransparencyMap.Add(d.PageIdList[j], PageTransparent_Present);
                                }
                            }
                        }

                        // The form gets both flags, so pass 1 skips it from then on.
                        if (mapInfo != null) {
                            mapInfo[0] |= XObjectTransparent_Mask;
                            if (xobjectMap != null) {
                                List<int[]> updateXObjectQueue = null;
                                int xobjectIndex = -1;
                                int[] map2 = mapInfo;
                                // Breadth-first walk: index -1 stands for mapInfo itself, and each
                                // newly flagged form's array is appended to the queue. A form is
                                // queued only when its Present bit was clear, so cycles between
                                // forms end. If form A is used by page 10 and form B, page 10
                                // becomes Present and B's array is queued.
                                while (xobjectIndex < (updateXObjectQueue == null ? 0 : updateXObjectQueue.Count)) {
                                    if (xobjectIndex >= 0) {
                                        map2 = updateXObjectQueue[xobjectIndex];
                                    }

                                    for (int j = 1; j < map2.Length; j++) {
                                        int id = map2[j];
                                        xobjectMap.TryGetValue(id, out int[] mapInfo3);
                                        // A page entry gains the Present bit only if it lacks it:
                                        // 0 becomes 2.
                                        if (pageTransparencyMap.TryGetValue(id, out int pageOpacity) && ((pageOpacity & PageTransparent_Present) == 0)) {
                                            pageTransparencyMap[id] = (pageOpacity | PageTransparent_Present);
                                        }

                                        if (mapInfo3 != null && ((mapInfo3[0] & XObjectTransparent_Present) == 0)) {
                                            mapInfo3[0] |= XObjectTransparent_Present;
                                            if (updateXObjectQueue == null) {
                                                updateXObjectQueue = new List<int[]>();
                                            }
                                            updateXObjectQueue.Add(mapInfo3);
                                        }
                                    }

                                    ++xobjectIndex;
                                }
                            }
                        }
                    } else if (pageTransparencyMap != null) {
                        // A stream with no transparency is flagged Checked. Its drawn forms are
                        // mapped with the page ID as referrer, or with the form's own ID when it
                        // has no page.
                        if (mapInfo != null) {
                            mapInfo[0] |= XObjectTransparent_Checked;
                        }

                        List<int> xObjectList = !_contentStreamValidator.GetFormXObjectIds ? null : _contentStreamValidator.FormXObjectIdList;
                        if (d.PageIdList == null) {
                            if (d.PageId != 0) {
                                pageTransparencyMap.Add(d.PageId, !_contentStreamValidator.CheckTransparency ? PageTransparent_Unchecked : PageTransparent_NotPresent);
                            }

                            if (xObjectList != null && xObjectList.Count > 0) {
                                mapBuilder.AddMappings(ref xobjectMap, xObjectList, d.PageId == 0 ? d.VObj.Object.ID : d.PageId, d.PageIdList);
                            }
                        } else {
                            for (int j = 0; j < d.PageIdList.Count; j++) {
                                pageTransparencyMap.Add(d.PageIdList[j], !_contentStreamValidator.CheckTransparency ? PageTransparent_Unchecked : PageTransparent_NotPresent);
                                if (xObjectList != null && xObjectList.Count > 0) {
                                    mapBuilder.AddMappings(ref xobjectMap, xObjectList, d.PageId, d.PageIdList);
                                }
                            }
                        }

                        // New mappings make pass 1 repeat, so forms reached only through other
                        // forms are scanned as well.
                        if (xObjectList != null && xObjectList.Count > 0) {
                            newMappingsFound = true;
                        }
                    }
                }
                // Passes 0 and 2 always advance. Pass 1 advances only after a round that added no
                // mappings.
                if (pass != 1 || !newMappingsFound) {
                    pass++;
                }
            }

            if (pageTransparencyMap != null) {
                string tel = null;
                // Pages are reported in ascending ID order, and the format string is built only
                // when the first error needs it.
                foreach (KeyValuePair<int, int> kvp in pageTransparencyMap) {
                    if (kvp.Value == PageTransparent_Present) {
                        if (tel == null) {
                            tel = GetFormat(PdfAObjectDefinitions.GetDef(PdfObjectType.Page).CapTypeName);
                        }
                        AddErrorFormat(PdfAClause.Part2_2_10, tel, kvp.Key, null, Res.Get(-1438720275));
                    }
                }
            }

            _validationPass = 0;
            if (_type3Fonts != null && (IsPdfAPart2Or3 || IsPdfAPart1)) {
                for (int i = 0; i < _type3Fonts.Count; i++) {
                    Type3FontInfo fontInfo = _type3Fonts[i];
                    // A font is reported when its widths were inconsistent, or when some glyph was
                    // never matched and removed by a description stream scan.
                    if (!fontInfo.WidthsInconsistent && fontInfo.Glyphs.Count <= 0) {
                        continue;
                    }

                    fontInfo.Def.AddErrorFormat(this, IsPdfAPart2Or3 ? PdfAClause.Part2_2_11_5 : PdfAClause.Part1_3_6, Res.Get(-1438713283));
                }
            }

            // Embedded files are checked only outside Part 1. One Doc object is reused and cleared
            // between files, while a fresh nested validator is created for each parsed file.
            if (!IsPdfAPart1 && _embeddedPdfADatas != null && _embeddedPdfADatas.Count > 0) {
                Doc doc = null;
                PdfAValidator validator = null;
                int n = XUtils.SkipRevsToStart(0);
                ObjectDef pdfDef = PdfAObjectDefinitions.GetDef(PdfObjectType.EmbeddedFile);
                string format = GetFormat(pdfDef.CapTypeName);
                try {
                    doc = new Doc();
                    for (int i = 0; i < _embeddedPdfADatas.Count; i++) {
                        ClearRequiredObjList(requiredObjList);
                        EmbeddedPdfAData data = _embeddedPdfADatas[i];
                        // The stream is marked required whether or not its raw data could be read.
                        bool reqObj = data.VObj.Object.GetStreamRawData(out IntPtr ptrGetStreamData, out uint dataLen);

                        requireRawStreamData(data.VObj.Object);
                        if (!reqObj) {
                            ReportStreamRawDataFailure(data.VObj.Object);
                        } else if (dataLen <= 4 || (!data.IsPdf && !Utilities.StartsWith(ptrGetStreamData, dataLen, Res.Get(-1438720417)))) {
                            if (data.IsPdf || IsPdfAPart2) {
                                AddErrorFormat(IsPdfAPart2 ? PdfAClause.Part2_8 : PdfAClause.None, format, data.VObj.Object.ID, null, Res.Get(-1438718028));
                            }
                        } else if (data.IsPdf && Utilities.StartsWith(ptrGetStreamData, dataLen, Res.Get(-1438720445))) {
                            AddErrorFormat(IsPdfAPart2 ? PdfAClause.Part2_8 : PdfAClause.None, format, data.VObj.Object.ID, null, Res.Get(-1438720393));
                        } else {
                            string errMsg = null;
                            // The first read has no delegate and only confirms that the data
                            // parses, before the conformance identifier is read.
                            doc.mDoc.ReadData(ptrGetStreamData, dataLen, null, 0, n, null, out errMsg);
                            if (errMsg != null) {
                                if (data.IsPdf || IsPdfAPart2) {
                                    AddErrorFormat(IsPdfAPart2 ? PdfAClause.Part2_8 : PdfAClause.None, format, data.VObj.Object.ID.ToString(NumberFormat) + Res.Get(-1438959344), null, errMsg);
                                }
                            } else {
                                ConformanceIdentifier cid = new ConformanceIdentifier();
                                // Any failure from reading the conformance identifier is returned
                                // as an exception, not thrown. Part 2 requires it to succeed and
                                // the standard to be 'a'.
                                Exception validateError = cid.FromDoc(doc.mDoc, 'a');
                                doc.Clear();

                                if (IsPdfAPart2) {
                                    if (validateError != null) {
                                        AddErrorFormat(PdfAClause.Part2_8, format, data.VObj.Object.ID.ToString(NumberFormat) + Res.Get(-1438959344), null, validateError.Message);
                                        continue;
                                    } else if (cid.Standard != 'a') {
                                        AddErrorFormat(PdfAClause.Part2_8, format, data.VObj.Object.ID, null, Res.Get(-1438721641));
                                        continue;
                                    }
                                }

                                // The nested level defaults to plain PDF and is raised according
                                // to the embedded part and conformance. A Part 3 embedded file is
                                // accepted only when this document is not Part 2.
                                PdfALevel pdfLvl = PdfALevel.Pdf;

                                if (validateError == null && cid.Standard == 'a') {
                                    string part = cid.Part;
                                    if (part == Res.Get(-1438952737)) {
                                        pdfLvl = cid.Conformance == Res.Get(-1438959682) ? PdfALevel.Part1a : PdfALevel.Part1b;
                                    } else if (part == Res.Get(-1438929455)) {
                                        if (cid.Conformance == Res.Get(-1438959682)) {
                                            pdfLvl = PdfALevel.Part2a;
                                        } else if (cid.Conformance == Res.Get(-1438972536)) {
                                            pdfLvl = PdfALevel.Part2u;
                                        } else {
                                            pdfLvl = PdfALevel.Part2b;
                                        }
                                    } else if (part == Res.Get(-1438762044) && !IsPdfAPart2) {
                                        if (cid.Conformance == Res.Get(-1438959682)) {
                                            pdfLvl = PdfALevel.Part3a;
                                        } else if (cid.Conformance == Res.Get(-1438972536)) {
                                            pdfLvl = PdfALevel.Part3u;
                                        } else {
                                            pdfLvl = PdfALevel.Part3b;
                                        }
                                    } else if (string.IsNullOrEmpty(part)) {
                                        if (IsPdfAPart2) {
                                            AddErrorFormat(PdfAClause.Part2_8, format, data.VObj.Object.ID, null, Res.Get(-1438721664));
                                            continue;
                                        }
                                    } else if (IsPdfAPart2) {
                                        AddErrorFormat(PdfAClause.Part2_8, format, data.VObj.Object.ID, null, Res.Get(-1438721618) + cid.Part + Res.Get(-1438964842));
                                        continue;
                                    }
                                }

                                validator = new PdfAValidator(doc, pdfLvl, true);
                                validator._validationOptions = _validationOptions;
                                // Messages from the nested validator start with this file's clause
                                // and ID. When this validator is itself nested, the parent's
                                // prefix comes first, so the chain shows the whole nesting path.
                                validator._startDataMessages = GetClauseMessage(IsPdfAPart2 ? PdfAClause.Part2_8 : PdfAClause.None, FormatMessage(format, new object[] { data.VObj.Object.ID, null, string.Empty }));
                                if (_startDataMessages != null) {
                                    validator._startDataMessages = _startDataMessages + Res.Get(-1438959344) + validator._startDataMessages;
                                }
                                validator._cachedErrorNoteList = _cachedErrorNoteList;
                                validator._cachedErrorNoteList_MessageOffset = _cachedErrorNoteList_MessageOffset;
                                // The second read wires the nested validator's delegate into
                                // parsing. GC.KeepAlive keeps doc reachable until the native read
                                // returns.
                                doc.mDoc.ReadData(ptrGetStreamData, dataLen, null, 0, n, validator.InvokeDelegate, out errMsg);
                                GC.KeepAlive(doc);
                                if (errMsg != null) {
                                    AddErrorFormat(IsPdfAPart2 ? PdfAClause.Part2_8 : PdfAClause.None, format, data.VObj.Object.ID.ToString(NumberFormat) + Res.Get(-1438959344), null, errMsg);
                                } else {
                                    // Recursive call: the nested validator runs every phase of
                                    // this method on the embedded document.
                                    validator.ValidateDoc();
                                }
                                // Every validator except the last is disposed here. The last one,
                                // and the Doc, are disposed in the finally block, which also runs
                                // when an exception occurs.
                                if (i + 1 < _embeddedPdfADatas.Count) {
                                    validator.Dispose();
                                    validator = null;
                                    doc.Clear();
                                }
                            }
                        }
                    }
                } finally {
                    if (validator != null) {
                        validator.Dispose();
                    }
                    if (doc != null) {
                        doc.Dispose();
                    }
                }
            }
            // The required list is emptied after the last phase that fills it.
            ClearRequiredObjList(requiredObjList);

            if (fontMap != null) {
                uint[] glyphIntervals = null;
                foreach (PdfAContentStreamValidator.FontData fData in fontMap.Values) {
                    // A font with no character set is reported by object ID when it is an indirect
                    // object. Otherwise it is reported by the ID and path of the atom that holds
                    // it.
                    if (fData.FontCharSet == null) {
                        AtomOrObject digger = fData.Font;
                        if (digger.Object != null) {
                            AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_2_11_4_1 : PdfAClause.Part1_3_4, GetFormat(Res.Get(-1438949166)), digger.Object.ID, null, Res.Get(-1438721548));
                        } else {
                            AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_2_11_4_1 : PdfAClause.Part1_3_4, FormatMessage(Res.Get(-1438721761), new object[] { Res.Get(-1438721744) }), digger.AtomObjectId, digger.AtomObjectPath, Res.Get(-1438721548));
                        }
                    } else {
                        // Each interval is stored as two values, at 2k and 2k+1. The buffer starts
                        // at a length of at least 8 and grows to twice the larger of its length
                        // and the count. For a count of 3 the length is 8; a later count of 10
                        // grows it to 20.
                        int intervalCount = fData.FontCharSet.IntervalCount;
                        if (intervalCount > 0) {
                            if (glyphIntervals == null) {
                                glyphIntervals = new uint[Math.Max(8, 2 * intervalCount)];
                            } else if (glyphIntervals.Length < 2 * intervalCount) {
                                glyphIntervals = new uint[2 * Math.Max(glyphIntervals.Length, intervalCount)];
                            }
                            for (int k = 0; k < intervalCount; k++) {
                                glyphIntervals[2 * k] = fData.FontCharSet.GetInterval(k, out glyphIntervals[2 * k + 1]);
                            }

                            AtomOrObject digger = fData.Font;
                            // The call returns a count, which replaces intervalCount. The callback
                            // returns -1 for every item.
                            intervalCount = _contentStreamValidator.Page.GetEmbeddedGlyphWidths(_contentStreamValidator.FontDecoder, digger.FullNameBytes, digger.Object, digger.Atom, 1, glyphIntervals, intervalCount, (pData) => {
                                return -1;
                            });

                            // A count below the character set's size means some used characters
                            // have no embedded glyph, so an error is reported with the same
                            // location rule as above.
                            if (intervalCount < fData.FontCharSet.Count) {
                                if (digger.Object != null) {
                                    AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_2_11_4_2 : PdfAClause.Part1_3_5, GetFormat(Res.Get(-1438949166)), digger.Object.ID, null, Res.Get(-1438721755));
                                } else {
                                    AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_2_11_4_2 : PdfAClause.Part1_3_5, FormatMessage(Res.Get(-1438721761), new object[] { Res.Get(-1438721744) }), digger.AtomObjectId, digger.AtomObjectPath, Res.Get(-1438721755));
                                }
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < contextCounts.Count; ++i) {
                KeyValuePair<int, int> kvp = contextCounts[i];
                // Streams with a count of zero or less are skipped. Each remaining stream has its
                // raw data tested and then released, so the data cached during validation is
                // freed.
                if (kvp.Value <= 0) continue;
                ValidationObject valStm = ResolveObj(kvp.Key, null);
                {
                    StreamObject stm = valStm.Object as StreamObject;
                    if (stm != null) {
                        if (!stm.mIndirectObject.TestStreamRawData()) {
                            ReportStreamRawDataFailure(stm);
                        }
                        GC.KeepAlive(stm);
                        stm.ClearStreamRawData();
                    }
                }
            }
            if (IsPdfAPart1) {
                // The first element of _iccSanityData is the default ICC object ID, and 0 means
                // there is none. Objects with this ID are left out of the scan below.
                int defIccID = _iccSanityData == null ? 0 : _iccSanityData[0];
                bool hasRGB1 = CheckPageResourceFlag(1);
                bool hasRGB2 = CheckPageResourceFlag(2);
                bool hasRGB3 = CheckPageResourceFlag(0);

                // When any page resource flag is set, the three flags are recomputed by checking
                // each object's resources. A flag stays set only where no suitable default colour
                // space is found.
                if (hasRGB1 || hasRGB2 || hasRGB3) {
                    hasRGB1 = false;
                    hasRGB2 = false;
                    hasRGB3 = false;
                    foreach (ValidationObject val in _objects.Values) {
                        if (val.ResourcesList != null && val.Object.ID != defIccID) {
                            bool checkSignal1 = !hasRGB1 && val.SignaledResources(1);
                            bool checkSignal2 = !hasRGB2 && val.SignaledResources(2);
                            bool checkSignal3 = !hasRGB3 && val.SignaledResources(0);
                            if (checkSignal1 || checkSignal2 || checkSignal3) {
                                // An empty resources list sets every requested flag and ends the
                                // scan over all objects.
                                if (val.ResourcesList == null || val.ResourcesList.Count <= 0) {
                                    if (checkSignal1) {
                                        hasRGB1 = true;
                                    }
                                    if (checkSignal2) {
                                        hasRGB2 = true;
                                    }
                                    if (checkSignal3) {
                                        hasRGB3 = true;
                                    }
                                    break;
                                }
                                foreach (Atom a in val.ResourcesList) {
                                    DictAtom d = a as DictAtom;
                                    if (d != null) {
                                        d = Resolve(d[Res.Get(-1438956119)], null) as DictAtom;
                                    }
                                    // A resources dictionary whose sub-dictionary is missing or
                                    // empty sets every requested flag and stops scanning this
                                    // object's resources.
                                    if (d == null || d.Count <= 0) {
                                        if (checkSignal1) {
                                            hasRGB1 = true;
                                        }
                                        if (checkSignal2) {
                                            hasRGB2 = true;
                                        }
                                        if (!checkSignal3) {
                                            break;
                                        }
                                        hasRGB3 = true;
                                        break;
                                    }
                                    // For each requested flag, a missing entry, or a name equal to
                                    // the given value, sets the flag. An array value counts as a
                                    // defined colour space and leaves the flag clear.
                                    if (checkSignal1) {
                                        Atom cs = Resolve(d[Res.Get(-1438721684)], null);
                                        if (!(cs is ArrayAtom)) {
                                            NameAtom cs2 = cs as NameAtom;
                                            if (cs2 == null || cs2.Text == Res.Get(-1438951614)) {
                                                hasRGB1 = true;
                                            }
                                        }
                                    }

                                    if (checkSignal2) {
                                        Atom cs = Resolve(d[Res.Get(-1438721891)], null);
                                        if (!(cs is ArrayAtom)) {
                                            NameAtom cs2 = cs as NameAtom;
                                            if (cs2 == null || cs2.Text == Res.Get(-1438951566)) {
                                                hasRGB2 = true;
                                            }
                                        }
                                    }

                                    if (checkSignal3) {
                                        Atom cs = Resolve(d[Res.Get(-1438721909)], null);
                                        if (!(cs is ArrayAtom)) {
                                            NameAtom cs2 = cs as NameAtom;
                                            if (cs2 == null || cs2.Text == Res.Get(-1438951595)) {
                                                hasRGB3 = true;
                                            }
                                        }
                                    }

                                    // The scan stops once flags 1 and 2 are both set, because that
                                    // already decides the combined error below.
                                    if (hasRGB1 && hasRGB2) break;
                                }
                                if (hasRGB1 && hasRGB2) break;
                            }
                        }
                    }
                    // Flags 1 and 2 together are always an error. Any set flag then needs the
                    // default ICC object to exist.
                    if (hasRGB1 && hasRGB2) {
                        AddErrorGlobalMessage(PdfAClause.Part1_2_3_3, Res.Get(-1438721863));
                    }
                    if (hasRGB1 || hasRGB2 || hasRGB3) {
                        ValidationObject valiD = defIccID == 0 ? null : ResolveObj(defIccID, null);
                        if (valiD == null) {
                            AddErrorGlobalMessage(PdfAClause.Part1_2_3_3, Res.Get(-1438721796));
                            return;
                        }
                        // When exactly one of flags 1 and 2 is set, the default profile's
                        // signature must be the one matching that flag, using the same strings as
                        // the output intent check.
                        if (hasRGB1 != hasRGB2) {
                            IccProfile prof = valiD.Object as IccProfile;
                            if (prof != null) {
                                if (prof.ColorSpaceSignature != (hasRGB1 ? Res.Get(-1438762152) : Res.Get(-1438762162))) {
                                    AddErrorFormat(PdfAClause.Part1_2_3_3, Res.Get(-1438722002), hasRGB1 ? Res.Get(-1438951614) : Res.Get(-1438951566), hasRGB1 ? Res.Get(-1438721098) : Res.Get(-1438721147));
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
