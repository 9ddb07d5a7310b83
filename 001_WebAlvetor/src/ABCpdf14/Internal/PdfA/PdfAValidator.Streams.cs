/*
 * Runs one complete PDF/A validation pass over the loaded document and records clause errors as it
 * goes. It resets earlier results, resolves the catalog and output intents, and seeds a queue with
 * either the catalog or the cross-reference trailer. It drains that queue through object
 * definitions, then validates XMP metadata, page contents and other content streams, Type 3 glyph
 * widths, embedded files and font glyph coverage. A ValidationPassState holds the cached
 * decompressed streams and a per-object use count, and ReleaseUnusedStreams is called before each
 * unit of work so the cache stays small. For Part 1, device colour use is finally checked against
 * the output intent profile.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal.ManagedResource;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;
using WebAlvetor.ABCpdf14.Internal.Render;
namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
	internal partial class PdfAValidator:PdfValidator
	{
		/// <summary>
		/// The list passed in becomes scope.Streams, the cache of decompressed stream data shared
		/// by every stream fetch in this pass. Entries still cached at the end are disposed, and
		/// removed, only when their object id is absent from the use counts.
		/// </summary>
		private void ValidatePending(List<StreamEntry> pendingItems)
		{
			// The scope is bound into getStream below, so every content, metadata and
			// embedded-file read goes through the same cache and counts.
			ValidationPassState scope=new ValidationPassState();
			scope.Streams=pendingItems;
			// Clearing both the validator results and each object's contexts lets the same
			// validator run again without carrying over earlier errors or queued contexts.
			ClearValidation();
			foreach(ValidationObject cleared in ValidationObjects.Values)
				cleared.ClearContext();
			ValidationObject resolved;
			ObjectDef objectDef=null;
			// resolveFlag is filled by ResolveObj for the root and handed on to EnqueueValidation
			// when the catalog is seeded, in either branch below.
			bool resolveFlag=false;
			int rootId=_doc.Root;
			ValidationObject catalog=ResolveObj(rootId,null,ref resolveFlag);
			// MergeVersion runs before version_ is consulted in the seeding decision below.
			MergeVersion(catalog.Object);
			// A document with no pages cannot be validated further, so only this clause error is
			// recorded and the pass stops.
			if(_doc.PageCount<=0)
			{
				AddClauseError(PdfAClause.None,am.bkj(1512576948));
				return;
			}
			// The content stream validator is built around the object at _doc.Page. Its Page is
			// reused at the end for the embedded glyph-width lookup, so a non-Page object here
			// aborts the pass.
			Page firstPage=_doc.ObjectSoup[_doc.Page] as Page;
			if(firstPage==null)
			{
				AddClauseError(PdfAClause.None,am.bkj(1512576926));
				return;
			}
			contentStreamValidator=new PdfAContentStreamValidator(firstPage);
			bool hasOutputIntent=false;
			// Walks the indexed output-intent entries of the root. hasOutputIntent is set for any
			// entry whose subtype matches, even if its profile is missing. hasOutputIntent later
			// decides whether page transparency is tracked at all.
			if((IsPdfAPart2Or3||IsPdfAPart1))
			{
				int intentCount=_doc.mDoc.GetInfoInt(rootId,am.bkj(1512576895),_cache.Invoke);
				// Keeps _doc reachable until the call on its mDoc has returned.
				GC.KeepAlive(_doc);
				for(int index=0;index<intentCount;index++)
				{
					string indexText=index.ToString();
					if(_doc.mDoc.GetInfo(rootId,am.bkj(1512576859)+indexText+am.bkj(1512576802),_cache.Invoke)==am.bkj(1513009154))
					{
						hasOutputIntent=true;
						int profileId=_doc.mDoc.GetInfoInt(rootId,am.bkj(1512576859)+indexText+am.bkj(1512576819),_cache.Invoke);
						GC.KeepAlive(_doc);
						// A profile id of 0 means the entry has no profile, so nothing is
						// resolved.
						resolved=profileId==0?null:ResolveObj(profileId,null);
						IccProfile profile=resolved==null?null:resolved.Object as IccProfile;
						if(profile!=null)
						{
							string signature=profile.ColorSpaceSignature;
							if(signature==am.bkj(1512810690))
							{
								SignalGlobal(resolved,ExistenceSignal.NewGlobal(PdfAObjectDefinitions.RGBOutputIntentGlobalIndex));
								// Setting index to intentCount ends the loop, so only the first
								// profile with one of the two recognised signatures is signalled.
								index=intentCount;
							}
							else if(signature==am.bkj(1512810712))
							{
								SignalGlobal(resolved,ExistenceSignal.NewGlobal(PdfAObjectDefinitions.CMYKOutputIntentGlobalIndex));
								index=intentCount;
							}
						}
					}
				}
			}
			ValidationObject xrefObject=null;
			// Seeding rule: without bSigFlagsExist, or for a version below 1.5, the catalog is
			// seeded directly. Otherwise the trailer is seeded as an XRef and its root entry is
			// checked. Example: version 1.4 takes the first branch; version 1.7 with
			// bSigFlagsExist takes the second.
			if(!bSigFlagsExist||version_.MajorVersion<1||version_.MajorVersion==1&&version_.MinorVersion<5)
			{
				catalog.AddContext(new ValidationContext(PdfAObjectDefinitions.GetDef(PdfObjectType.Catalog),new ObjectAndAtom(catalog.Object,catalog.Atom)));
				EnqueueValidation(catalog,resolveFlag);
			}
			else
			{
				StreamObject trailer=_doc.ObjectSoup.GetTrailer(_cache.Invoke);
				if(trailer==null)
					AddClauseError(PdfAClause.None,am.bkj(1512576786));
				else
				{
					xrefObject=new ValidationObject(trailer);
					// The trailer is a stream with no indirect object of its own, so only its atom
					// is given to the context.
					xrefObject.AddContext(new ValidationContext(PdfAObjectDefinitions.GetDef(PdfObjectType.XRef),new ObjectAndAtom(null,xrefObject.Atom)));
					EnqueueValidation(xrefObject,true);
				}
				DictAtom xrefDict=xrefObject==null?null:xrefObject.Atom as DictAtom;
				RefAtom rootRef=xrefDict==null?null:xrefDict[am.bkj(1512997225)] as RefAtom;
				int rootRefId=rootRef==null?0:rootRef.ID;
				// A missing trailer, a missing root reference, or one that differs from _doc.Root
				// each raise an error. The catalog is then seeded directly, so it is still
				// validated.
				if(rootRefId==0||rootRefId!=rootId)
				{
					if(catalog==null)
						AddClauseError(PdfAClause.None,am.bkj(1512575910));
					else
					{
						AddClauseError(PdfAClause.None,am.bkj(1512576203));
						catalog.AddContext(new ValidationContext(PdfAObjectDefinitions.GetDef(PdfObjectType.Catalog),new ObjectAndAtom(catalog.Object,catalog.Atom)));
						EnqueueValidation(catalog,resolveFlag);
					}
				}
			}
			// ValidationCount is read on every turn, so objects queued while validating are
			// drained as well. GetDef may return a more specific definition; that definition is
			// added as a fresh context on the same object and is picked up by the inner loop
			// instead of being validated now.
			while(ValidationCount>0)
			{
				resolved=PeekValidation();
				while(resolved.NextContext(out ValidationContext context))
				{
					objectDef=GetDef(context.Def,NewResolver(context),resolved.Object,resolved.Atom,context.DefScope==null?null:context.DefScope.Parent);
					if(!ReferenceEquals(objectDef,context.Def))
						resolved.AddContext(new ValidationContext(context,objectDef));
					else
						ValidateObject(new FormatObjectDef(objectDef,resolved.Object,context),PdfAClause.None,resolved.Atom,resolved,null);
					resolved.SetNextValidated();
				}
				DequeueValidation();
			}
			// Runs only after the queue is empty, so all catalog-reachable objects have already
			// been visited.
			AddMetadata(catalog.Atom as DictAtom,true);
			
			// Builds per-object use counts for every stream this pass will read later: fonts,
			// metadata, page contents, other content streams and embedded files. The list is sized
			// from streamInfos_ and is later searched with BinarySearchForKey. ToRelease counts
			// cached entries awaiting disposal.
			scope.UseCounts=new KeyValueList<int,int>(streamInfos_.Count);
			scope.ToRelease=0;
			for(int fontIndex=0;fontIndex<streamInfos_.Count;fontIndex++)
				AddCount(scope.UseCounts,streamInfos_[fontIndex].VObj.Object.ID,false);
			for(int metadataIndex=0;metadataIndex<metadataInfos_.Count;metadataIndex++)
				AddCount(scope.UseCounts,metadataInfos_[metadataIndex].VObj.Object.ID,true);
			for(int contentsIndex=0,contentsCount=contentsInfos==null?0:contentsInfos.Count;contentsIndex<contentsCount;contentsIndex++)
			{
				ContentsData pageContents=contentsInfos[contentsIndex];
				for(int objectIndex=0;objectIndex<pageContents.Objects.Length;objectIndex++)
					AddCount(scope.UseCounts,pageContents.Objects[objectIndex].ID,true);
			}
			for(int streamIndex=0,streamCount=contentStreamData==null?0:contentStreamData.Count;streamIndex<streamCount;streamIndex++)
				AddCount(scope.UseCounts,contentStreamData[streamIndex].VObj.Object.ID,true);
			for(int fileIndex=0,fileCount=embeddedPdfAData==null?0:embeddedPdfAData.Count;fileIndex<fileCount;fileIndex++)
				AddCount(scope.UseCounts,embeddedPdfAData[fileIndex].VObj.Object.ID,true);
			
			// getStream is passed to every NewContentStream call and used directly for metadata
			// and embedded files, so all reads share scope's cache and counts.
			scope.Finder=new StreamEntryFinder();
			scope.FindStream=new Predicate<StreamEntry>(scope.Finder.Matches);
			Func<bool?,IndirectObject,DecompressedStream,DecompressedStream> getStream=new Func<bool?,IndirectObject,DecompressedStream,DecompressedStream>(scope.GetStream);
			if(IsPdfAPart2Or3||IsPdfAPart1)
			{
				if(metadataInfos_.Count>0)
				{
					DictAtom trailerDict=null;
					DictAtom infoDict=null;
					for(int metadataIndex=0;metadataIndex<metadataInfos_.Count;metadataIndex++)
					{
						ReleaseUnusedStreams(scope.Streams,scope.UseCounts,ref scope.ToRelease);
						MetadataData metadata=metadataInfos_[metadataIndex];
						// The Info dictionary is looked up once, on the first document-level
						// metadata stream in Part 1. It comes from the seeded trailer, or from the
						// classic trailer when there are no signature flags.
						if(IsPdfAPart1&&metadata.IsDocLevel&&trailerDict==null)
						{
							if(xrefObject!=null)
								trailerDict=xrefObject.Atom as DictAtom;
							else if(!bSigFlagsExist)
							{
								StreamObject trailer=_doc.ObjectSoup.GetTrailer(_cache.Invoke);
								if(trailer!=null)
									trailerDict=trailer.Atom as DictAtom;
							}
							infoDict=trailerDict==null?null:Resolve(trailerDict[am.bkj(1512997199)],null) as DictAtom;
						}
						// Flag bits: 1 marks document-level metadata, and 2 adds that a
						// conformance tag is set. Example: document-level with pdfALevel_ None
						// gives 1, with a tag gives 3, and page-level gives 0.
						int flags=0;
						if(metadata.IsDocLevel)
						{
							flags|=1;
							if(pdfALevel_!=DocConformanceTag.None)
								flags|=2;
						}
						// result starts as a part-specific argument prefix and is replaced by the
						// string the native ValidateXMP call returns.
						string result=IsPdfAPart3?am.bkj(1512576135):IsPdfAPart2?am.bkj(1512576137):am.bkj(1512576179);
						// Without an Info dictionary, only the prefix plus a fixed suffix is sent.
						// Otherwise eight resolved Info entries follow it, joined by a separator.
						if(!metadata.IsDocLevel||infoDict==null)
							result=metadata.VObj.Object.mIndirectObject.InvokeMethod(ObjectMethod.ValidateXMP,0,flags,result+am.bkj(1512576157));
						else
						{
							string entry1=ResolveString(infoDict,am.bkj(1513011573));
							string entry2=ResolveString(infoDict,am.bkj(1513011521));
							string entry3=ResolveString(infoDict,am.bkj(1512992675));
							string entry4=ResolveString(infoDict,am.bkj(1513011518));
							string entry5=ResolveString(infoDict,am.bkj(1513011538));
							string entry6=ResolveString(infoDict,am.bkj(1513011465));
							string entry7=ResolveString(infoDict,am.bkj(1512991744));
							string entry8=ResolveString(infoDict,am.bkj(1512991798));
							// Each entry string is pinned through its handle for the duration of
							// the native call. The finally block frees only the handles that were
							// actually allocated, even if InvokeMethod throws.
							GCHandle handle1=default(GCHandle);
							GCHandle handle2=default(GCHandle);
							GCHandle handle3=default(GCHandle);
							GCHandle handle4=default(GCHandle);
							GCHandle handle5=default(GCHandle);
							GCHandle handle6=default(GCHandle);
							GCHandle handle7=default(GCHandle);
							GCHandle handle8=default(GCHandle);
							try
							{
								result=metadata.VObj.Object.mIndirectObject.InvokeMethod(ObjectMethod.ValidateXMP,0,flags,result+PinString(entry1,ref handle1)+am.bkj(1512986946)+PinString(entry2,ref handle2)+am.bkj(1512986946)+PinString(entry3,ref handle3)+am.bkj(1512986946)+PinString(entry4,ref handle4)+am.bkj(1512986946)+PinString(entry5,ref handle5)+am.bkj(1512986946)+PinString(entry6,ref handle6)+am.bkj(1512986946)+PinString(entry7,ref handle7)+am.bkj(1512986946)+PinString(entry8,ref handle8));
							}
							finally
							{
								if(handle1.IsAllocated)
									SafeUtils.GCHandle_Free(ref handle1);
								if(handle2.IsAllocated)
									SafeUtils.GCHandle_Free(ref handle2);
								if(handle3.IsAllocated)
									SafeUtils.GCHandle_Free(ref handle3);
								if(handle4.IsAllocated)
									SafeUtils.GCHandle_Free(ref handle4);
								if(handle5.IsAllocated)
									SafeUtils.GCHandle_Free(ref handle5);
								if(handle6.IsAllocated)
									SafeUtils.GCHandle_Free(ref handle6);
								if(handle7.IsAllocated)
									SafeUtils.GCHandle_Free(ref handle7);
								if(handle8.IsAllocated)
									SafeUtils.GCHandle_Free(ref handle8);
							}
						}
						// Any result other than the compared value also fetches the metadata
						// stream through getStream before the outcome is reported.
						if(result!=am.bkj(1512576103))
							getStream.Invoke(null,metadata.VObj.Object,null);
						ReportOutputCondition(result,metadata.IsDocLevel,metadata.VObj);
					}
				}
			}
			// fontMap is filled by the content stream validator while streams are checked, and is
			// read after all streams to test embedded glyph coverage. The device signals use the
			// same global indices that the Part 1 colour check queries with IsGlobalSignaled.
			Dictionary<string,PdfAContentStreamValidator.FontData> fontMap=null;
			if(IsPdfAPart2Or3||IsPdfAPart1)
			{
				fontMap=new Dictionary<string,PdfAContentStreamValidator.FontData>();
				contentStreamValidator.FontMap=fontMap;
				contentStreamValidator.DeviceGraySignal=ExistenceSignal.NewGlobal(PdfAObjectDefinitions.DeviceGrayGlobalIndex);
				contentStreamValidator.DeviceRGBSignal=ExistenceSignal.NewGlobal(PdfAObjectDefinitions.DeviceRGBGlobalIndex);
				contentStreamValidator.DeviceCMYKSignal=ExistenceSignal.NewGlobal(PdfAObjectDefinitions.DeviceCMYKGlobalIndex);
				contentStreamValidator.UseColor=PdfColorProcessing.Color;
			}
			// Page transparency is tracked only for Part 2/3 without an output intent. Values are
			// 0 when nothing was found, 2 when transparent and 4 when not checked. The value 6
			// arises when 2 is OR-ed onto 4. SortedDictionary.Add throws on a duplicate key, so
			// each page id may be added only once.
			SortedDictionary<int,int> pageTransparency=IsPdfAPart2Or3&&!hasOutputIntent?new SortedDictionary<int,int>():null;
			SortedDictionary<int,int[]> formXObjectPages=null;
			FormLinker linker=default(FormLinker);
			// contentStreamBalance is 1 while page contents run, 2 while other content streams run
			// and 0 afterwards.
			contentStreamBalance=1;
			objectDef=null;
			if(contentsInfos!=null)
				for(int contentsIndex=0;contentsIndex<contentsInfos.Count;contentsIndex++)
				{
					ReleaseUnusedStreams(scope.Streams,scope.UseCounts,ref scope.ToRelease);
					imageBalance=contentsIndex;
					ContentsData contents=contentsInfos[contentsIndex];
					// Each page contents stream is validated once; imageBalance and contentStreamBalance record which list
					// and index are in progress.
					ContentStream stream=contents.NewContentStream(this,getStream);
					if(stream!=null)
					{
						// A page whose dictionary has a non-null value for the looked-up entry is
						// not scanned for transparency, and it is recorded as 4 below.
						if(pageTransparency!=null)
						{
							bool checkTransparency=false;
							if(contents.PageId!=0)
							{
								checkTransparency=true;
								resolved=ResolveObj(contents.PageId,null);
								DictAtom pageDict=resolved==null?null:resolved.Atom as DictAtom;
								if(pageDict!=null&&!IsNullResolved(Resolve(pageDict[am.bkj(1512966154)],null)))
									checkTransparency=false;
							}
							contentStreamValidator.CheckTransparency=checkTransparency;
							contentStreamValidator.GetFormXObjectIds=checkTransparency;
							contentStreamValidator.GetImageXObjects=checkTransparency;
						}
						contentStreamValidator.Resources=contents.NewResourceResolver(_cache.ResolveObj);
						// The Contents definition is fetched once and reused for every page
						// contents stream.
						if(objectDef==null)
							objectDef=PdfAObjectDefinitions.GetDef(PdfObjectType.Contents);
						contentStreamValidator.Validate(objectDef,stream);
						// After validation, the page or pages get 4 if unchecked, 2 if
						// transparent, or 0. In the 0 case, the forms they draw are linked to them
						// so later transparency found in a form can be pushed up to the page.
						if(pageTransparency!=null)
						{
							if(!contentStreamValidator.CheckTransparency)
							{
								if(contents.PageId!=0)
								{
									if(contents.PageIdList==null)
										pageTransparency.Add(contents.PageId,4);
									else
										for(int pageIndex=0;pageIndex<contents.PageIdList.Count;pageIndex++)
											pageTransparency.Add(contents.PageIdList[pageIndex],4);
								}
							}
							else if(contentStreamValidator.HasTransparency)
							{
								if(contents.PageIdList==null)
									pageTransparency.Add(contents.PageId,2);
								else
									for(int pageIndex=0;pageIndex<contents.PageIdList.Count;pageIndex++)
										pageTransparency.Add(contents.PageIdList[pageIndex],2);
							}
							else
							{
								List<int> formIds=contentStreamValidator.FormXObjectIdList;
								if(contents.PageIdList==null)
								{
									pageTransparency.Add(contents.PageId,0);
									if(formIds!=null&&formIds.Count>0)
										linker.Link(ref formXObjectPages,formIds,contents.PageId,contents.PageIdList);
								}
								else
								{
									for(int pageIndex=0;pageIndex<contents.PageIdList.Count;pageIndex++)
									{
										pageTransparency.Add(contents.PageIdList[pageIndex],0);
										if(formIds!=null&&formIds.Count>0)
											linker.Link(ref formXObjectPages,formIds,contents.PageId,contents.PageIdList);
									}
								}
							}
						}
					}
				}
			contentStreamBalance=2;
			// Only Type 3 fonts with consistent widths take part in the glyph-width matching.
			// Fonts already inconsistent are reported at the end regardless.
			int glyphCount=0;
			if(IsPdfAPart2Or3||IsPdfAPart1)
				if(type3Fonts!=null)
					for(int fontIndex=0;fontIndex<type3Fonts.Count;fontIndex++)
					{
						Type3FontInfo fontInfo=type3Fonts[fontIndex];
						if(!fontInfo.WidthsInconsistent)
							glyphCount+=fontInfo.Glyphs.Count;
					}
			int[] glyphIds=null;
			Type3GlyphItem[] glyphItems=null;
			if(glyphCount>0)
			{
				// Parallel arrays pair each glyph's description stream id with its width, font and
				// name. Array.Sort(keys, items) moves items with their keys. Example: ids [12, 7,
				// 12] become [7, 12, 12], so equal ids sit together for the binary search below.
				glyphIds=new int[glyphCount];
				glyphItems=new Type3GlyphItem[glyphCount];
				int position=0;
				for(int fontIndex=0;fontIndex<type3Fonts.Count;fontIndex++)
				{
					Type3FontInfo type3Info=type3Fonts[fontIndex];
					if(!type3Info.WidthsInconsistent)
						foreach(KeyValuePair<string,Type3FontInfo.Glyph> glyph in type3Info.Glyphs)
						{
							glyphIds[position]=glyph.Value.DescriptionId;
							glyphItems[position].Assign(glyph.Value.Width,type3Info,glyph.Key);
							position++;
						}
				}
				Array.Sort<int,Type3GlyphItem>(glyphIds,glyphItems);
			}
			// Pass plan: with no contentStreamData the loop is skipped. Without transparency
			// tracking, only pass 2 runs and validates every stream once. Otherwise pass 0 takes
			// page-bound streams, pass 1 takes unchecked forms and repeats while new forms get
			// linked, and pass 2 takes any stream not yet checked, with scanning off.
			int pass=contentStreamData==null?int.MaxValue:pageTransparency==null?2:0;
			while(pass<3)
			{
				bool repeatPass=false;
				for(int streamIndex=0;streamIndex<contentStreamData.Count;streamIndex++)
				{
					ReleaseUnusedStreams(scope.Streams,scope.UseCounts,ref scope.ToRelease);
					ContentStreamData streamData=contentStreamData[streamIndex];
					int[] formEntry=null;
					bool transparent=false;
					// Pass 0 handles only streams bound to a page, using the same page-entry rule
					// as page contents to decide whether to scan.
					if(pass==0)
					{
						if(streamData.PageId==0)
							continue;
						bool check=true;
						resolved=ResolveObj(streamData.PageId,null);
						DictAtom pageAtom=resolved==null?null:resolved.Atom as DictAtom;
						if(pageAtom!=null&&!IsNullResolved(Resolve(pageAtom[am.bkj(1512966154)],null)))
							check=false;
						if(formXObjectPages!=null)
							formXObjectPages.TryGetValue(streamData.VObj.Object.ID,out formEntry);
						contentStreamValidator.CheckTransparency=check;
						contentStreamValidator.GetFormXObjectIds=check;
						contentStreamValidator.GetImageXObjects=check;
					}
					else if(pass==1)
					{
						if(streamData.PageId!=0)
							continue;
						if(formXObjectPages!=null)
							formXObjectPages.TryGetValue(streamData.VObj.Object.ID,out formEntry);
						// Pass 1 skips forms with no link entry, and forms whose flags are already
						// non-zero, so each form is scanned here at most once.
						if(formEntry==null||formEntry[0]!=0)
							continue;
						// A form whose sub-dictionary has a name entry equal to the compared value
						// is counted as transparent outright, and its scanning is switched off.
						if(streamData.Def.Type==PdfObjectType.FormXObject)
						{
							DictAtom groupDict=streamData.VObj.Atom as DictAtom;
							if(groupDict!=null)
								groupDict=Resolve(groupDict[am.bkj(1513012268)],null) as DictAtom;
							NameAtom groupType=groupDict==null?null:groupDict[am.bkj(1512988249)] as NameAtom;
							if(groupType!=null&&groupType.Text==am.bkj(1513009223))
								transparent=true;
						}
						contentStreamValidator.CheckTransparency=!transparent;
						contentStreamValidator.GetFormXObjectIds=!transparent;
						contentStreamValidator.GetImageXObjects=!transparent;
					}
					else if(pageTransparency!=null)
					{
						if(streamData.PageId!=0)
							continue;
						if(formXObjectPages!=null)
							formXObjectPages.TryGetValue(streamData.VObj.Object.ID,out formEntry);
						// Pass 2 skips forms already checked (bit 1), and validates the rest with
						// transparency collection off.
						if(formEntry!=null&&(formEntry[0]&1)!=0)
							continue;
						contentStreamValidator.CheckTransparency=false;
						contentStreamValidator.GetFormXObjectIds=false;
						contentStreamValidator.GetImageXObjects=false;
					}
					imageBalance=streamIndex;
					ContentStream stream=streamData.NewContentStream(this,getStream);
					if(stream!=null)
					{
						contentStreamValidator.Resources=streamData.NewResourceResolver(_cache.ResolveObj);
						contentStreamValidator.UseColor=streamData.UseColor;
						contentStreamValidator.Validate(streamData.Def,stream);
						// When a Type 3 glyph description stream reports a measured width, all
						// glyphs sharing its id are compared. BinarySearch may land on any equal
						// entry, so the scan goes forward from the hit and then backward. Each
						// glyph whose width matches exactly is removed from its font; the first
						// mismatch stops the scan. Example: ids [7, 12, 12] with both 12-entries
						// at 500 and a measured 500 removes both.
						if(glyphIds!=null&&contentStreamValidator.HasGlyphMetrics)
						{
							int streamId=streamData.VObj.Object.ID;
							int found=Array.BinarySearch<int>(glyphIds,streamId);
							if(found>=0)
							{
								int next=found;
								double width=contentStreamValidator.GlyphWidth;
								bool mismatch=false;
								do
								{
									if(glyphItems[next].Width!=width)
									{
										mismatch=true;
										break;
									}
									glyphItems[next].FontInfo.Glyphs.Remove(glyphItems[next].Name);
									next++;
								}
								while(next<glyphIds.Length&&glyphIds[next]==streamId);
								while(!mismatch&&found>0&&glyphIds[found-1]==streamId)
								{
									found--;
									if(glyphItems[found].Width!=width)
										break;
									glyphItems[found].FontInfo.Glyphs.Remove(glyphItems[found].Name);
								}
							}
						}
					}
					// A scanned stream counts as transparent if the validator found transparency,
					// or if any of its images resolves to a stream under the looked-up key, or if
					// any form it uses already carries bit 2.
					if(contentStreamValidator.CheckTransparency&&!transparent)
					{
						transparent=contentStreamValidator.HasTransparency;
						List<PixMap> images=transparent||!contentStreamValidator.GetImageXObjects?null:contentStreamValidator.ImageXObjectList;
						if(images!=null)
							for(int imageIndex=0;imageIndex<images.Count;imageIndex++)
							{
								DictAtom imageDict=images[imageIndex].Atom as DictAtom;
								if(imageDict!=null)
								{
									resolveFlag=false;
									Atom maskAtom;
									resolved=ResolveObj(imageDict[am.bkj(1512975174)],null,out maskAtom,ref resolveFlag);
									if(resolved!=null&&resolved.Object is StreamObject)
									{
										transparent=true;
										break;
									}
								}
							}
						if(!transparent&&formXObjectPages!=null&&contentStreamValidator.GetFormXObjectIds)
						{
							List<int> usedForms=contentStreamValidator.FormXObjectIdList;
							if(usedForms!=null)
								for(int formIndex=0;formIndex<usedForms.Count;formIndex++)
								{
									int formId=usedForms[formIndex];
									int[] usedEntry;
									formXObjectPages.TryGetValue(formId,out usedEntry);
									if(usedEntry!=null&&(usedEntry[0]&2)!=0)
									{
										transparent=true;
										break;
									}
								}
						}
					}
					// Transparent streams mark their pages with 2, and their own form entry with
					// bits 1 and 2.
					if(transparent)
					{
						if(streamData.PageId!=0)
						{
							if(streamData.PageIdList==null)
								pageTransparency.Add(streamData.PageId,2);
							else
								for(int pageIndex=0;pageIndex<streamData.PageIdList.Count;pageIndex++)
									pageTransparency.Add(streamData.PageIdList[pageIndex],2);
						}
						// Propagates bit 2 breadth-first through the link ids. The first round
						// (pendingIndex -1) reads formEntry itself, and later rounds read forms
						// queued in pending. Linked pages get bit 2 OR-ed in. Forms are queued
						// only when newly given bit 2, so cycles end. Example: form A used by form
						// B used by page 5 ends with page 5 marked.
						if(formEntry!=null)
						{
							formEntry[0]|=3;
							if(formXObjectPages!=null)
							{
								List<int[]> pending=null;
								for(int pendingIndex=-1;pendingIndex<(pending==null?0:pending.Count);)
								{
									if(pendingIndex>=0)
										formEntry=pending[pendingIndex];
									for(int linkIndex=1;linkIndex<formEntry.Length;linkIndex++)
									{
										int linkedId=formEntry[linkIndex];
										int[] linked;
										formXObjectPages.TryGetValue(linkedId,out linked);
										int pageFlags;
										if(pageTransparency.TryGetValue(linkedId,out pageFlags)&&(pageFlags&2)==0)
											pageTransparency[linkedId]=pageFlags|2;
										if(linked!=null&&(linked[0]&2)==0)
										{
											linked[0]|=2;
											if(pending==null)
												pending=new List<int[]>();
											pending.Add(linked);
										}
									}
									pendingIndex++;
								}
							}
						}
					}
					else if(pageTransparency!=null)
					{
						if(formEntry!=null)
							formEntry[0]|=1;
						List<int> usedForms=!contentStreamValidator.GetFormXObjectIds?null:contentStreamValidator.FormXObjectIdList;
						if(streamData.PageIdList==null)
						{
							if(streamData.PageId!=0)
								pageTransparency.Add(streamData.PageId,!contentStreamValidator.CheckTransparency?4:0);
							if(usedForms!=null&&usedForms.Count>0)
								linker.Link(ref formXObjectPages,usedForms,streamData.PageId==0?streamData.VObj.Object.ID:streamData.PageId,streamData.PageIdList);
						}
						else
						{
							for(int pageIndex=0;pageIndex<streamData.PageIdList.Count;pageIndex++)
							{
								pageTransparency.Add(streamData.PageIdList[pageIndex],!contentStreamValidator.CheckTransparency?4:0);
								if(usedForms!=null&&usedForms.Count>0)
									linker.Link(ref formXObjectPages,usedForms,streamData.PageId,streamData.PageIdList);
							}
						}
						if(usedForms!=null&&usedForms.Count>0)
							repeatPass=true;
					}
				}
				// Only pass 1 repeats; passes 0 and 2 always advance.
				if(pass!=1||!repeatPass)
					pass++;
			}
			if(pageTransparency!=null)
			{
				string pageType=null;
				// Only pages whose value is exactly 2 are reported, so a page flagged 4 that later
				// gained bit 2 (value 6) produces no error here.
				foreach(KeyValuePair<int,int> pair in pageTransparency)
					if(pair.Value==2)
					{
						if(pageType==null)
							pageType=GetFormat(PdfAObjectDefinitions.GetDef(PdfObjectType.Page).CapTypeName);
						AddErrorFormat(PdfAClause.Part2_2_10,pageType,pair.Key,null,am.bkj(1512576077));
					}
			}
			contentStreamBalance=0;
			if(type3Fonts!=null&&(IsPdfAPart2Or3||IsPdfAPart1))
				for(int fontIndex=0;fontIndex<type3Fonts.Count;fontIndex++)
				{
					Type3FontInfo type3Font=type3Fonts[fontIndex];
					// Glyphs still present were never matched by a description stream with an
					// equal width, so their font is reported, as is any font already flagged
					// inconsistent.
					if(type3Font.WidthsInconsistent||type3Font.Glyphs.Count>0)
						type3Font.Def.AddErrorFormat(this,IsPdfAPart2Or3?PdfAClause.Part2_2_11_5:PdfAClause.Part1_3_6,am.bkj(1512826973));
				}
			// Embedded files are checked for every part except Part 1. One Doc is reused for all
			// files and cleared between them, and startRevs is passed to each read.
			if((!IsPdfAPart1)&&embeddedPdfAData!=null&&embeddedPdfAData.Count>0)
			{
				Doc embeddedDoc=null;
				PdfAValidator embeddedValidator=null;
				int startRevs=XUtils.SkipRevsToStart(0);
				objectDef=PdfAObjectDefinitions.GetDef(PdfObjectType.EmbeddedFile);
				string fileType=GetFormat(objectDef.CapTypeName);
				try
				{
					embeddedDoc=new Doc();
					for(int fileIndex=0;fileIndex<embeddedPdfAData.Count;fileIndex++)
					{
						ReleaseUnusedStreams(scope.Streams,scope.UseCounts,ref scope.ToRelease);
						EmbeddedPdfAData embedded=embeddedPdfAData[fileIndex];
						// Passing false as the first argument fetches the file's decompressed
						// data; null means its raw data could not be read.
						DecompressedStream data=getStream.Invoke(false,embedded.VObj.Object,null);
						if(data==null)
							ReportStreamRawDataFailure(embedded.VObj.Object);
						else
						{
							// Data of 4 bytes or fewer, or a non-PDF entry not starting with the
							// compared prefix, is reported only when the entry is marked PDF or
							// Part 2 is being checked. Otherwise such data is silently skipped.
							if(data.Size<=4||!embedded.IsPdf&&!Utilities.StartsWith(data.Data,data.Size,am.bkj(1512576031)))
							{
								if(embedded.IsPdf||IsPdfAPart2)
									AddErrorFormat(IsPdfAPart2?PdfAClause.Part2_8:PdfAClause.None,fileType,embedded.VObj.Object.ID,null,am.bkj(1512828868));
							}
							else if(embedded.IsPdf&&Utilities.StartsWith(data.Data,data.Size,am.bkj(1512576491)))
								AddErrorFormat(IsPdfAPart2?PdfAClause.Part2_8:PdfAClause.None,fileType,embedded.VObj.Object.ID,null,am.bkj(1512576487));
							else
							{
								string error=null;
								// The first read, with no validation callback, only obtains the
								// file's conformance identifier. The Doc is then cleared and read
								// again below under a nested validator.
								embeddedDoc.mDoc.ReadData(data.Data,data.Size,null,0,startRevs,null,out error);
								if(error!=null)
								{
									if(embedded.IsPdf||IsPdfAPart2)
										AddErrorFormat(IsPdfAPart2?PdfAClause.Part2_8:PdfAClause.None,fileType,embedded.VObj.Object.ID.ToString(NumberFormat)+am.bkj(1512984653),null,error);
								}
								else
								{
									ConformanceIdentifier conformance=default(ConformanceIdentifier);
									Exception exception=conformance.FromDoc(embeddedDoc.mDoc,'a');
									embeddedDoc.Clear();
									// Under Part 2, an unreadable identifier or a standard other
									// than 'a' is an error, and the file is not validated further.
									if(IsPdfAPart2)
									{
										if(exception!=null)
										{
											AddErrorFormat(PdfAClause.Part2_8,fileType,embedded.VObj.Object.ID.ToString(NumberFormat)+am.bkj(1512984653),null,exception.Message);
											continue;
										}
										else if(conformance.Standard!='a')
										{
											AddErrorFormat(PdfAClause.Part2_8,fileType,embedded.VObj.Object.ID,null,am.bkj(1512576455));
											continue;
										}
									}
									// Maps the identifier to a level, defaulting to plain PDF.
									// Part 3 counts as unsupported under Part 2, and an empty part
									// is an error under Part 2 only.
									PdfALevel level=PdfALevel.Pdf;
									if(exception==null&&conformance.Standard=='a')
									{
										string part=conformance.Part;
										bool unsupportedPart=false;
										if(part==am.bkj(1512979699))
											level=conformance.Conformance==am.bkj(1512987307)?PdfALevel.Part1a:PdfALevel.Part1b;
										else if(part==am.bkj(1513017333))
										{
											if(conformance.Conformance==am.bkj(1512987307))
												level=PdfALevel.Part2a;
											else if(conformance.Conformance==am.bkj(1512994349))
												level=PdfALevel.Part2u;
											else
												level=PdfALevel.Part2b;
										}
										else if(part==am.bkj(1513036484))
										{
											if(IsPdfAPart2)
												unsupportedPart=true;
											else if(conformance.Conformance==am.bkj(1512987307))
												level=PdfALevel.Part3a;
											else if(conformance.Conformance==am.bkj(1512994349))
												level=PdfALevel.Part3u;
											else
												level=PdfALevel.Part3b;
										}
										else if(string.IsNullOrEmpty(part))
										{
											if(IsPdfAPart2)
											{
												AddErrorFormat(PdfAClause.Part2_8,fileType,embedded.VObj.Object.ID,null,am.bkj(1512576424));
												continue;
											}
										}
										else
											unsupportedPart=true;
										if(unsupportedPart&&IsPdfAPart2)
										{
											AddErrorFormat(PdfAClause.Part2_8,fileType,embedded.VObj.Object.ID,null,am.bkj(1512576398)+part+am.bkj(1512984179));
											continue;
										}
									}
									// The nested validator inherits isHighLevel_ and shares
									// Messages and AugMessages, so its errors land in this
									// validator's lists. Its message prefix names this file's
									// clause and object id, and is chained after any prefix this
									// validator already carries.
									embeddedValidator=new PdfAValidator(embeddedDoc,level,true);
									embeddedValidator.isHighLevel_=isHighLevel_;
									embeddedValidator.ddsManfStream_=FormatClauseMessage(IsPdfAPart2?PdfAClause.Part2_8:PdfAClause.None,FormatString(fileType,embedded.VObj.Object.ID,null,string.Empty));
									if(ddsManfStream_!=null)
										embeddedValidator.ddsManfStream_=ddsManfStream_+am.bkj(1512984653)+embeddedValidator.ddsManfStream_;
									embeddedValidator.Messages=Messages;embeddedValidator.AugMessages=AugMessages;
									// The second read passes the nested validator's cache callback
									// before its ValidatePending overload runs.
									embeddedDoc.mDoc.ReadData(data.Data,data.Size,null,0,startRevs,embeddedValidator._cache.Invoke,out error);
									GC.KeepAlive(embeddedDoc);
									if(error!=null)
										AddErrorFormat(IsPdfAPart2?PdfAClause.Part2_8:PdfAClause.None,fileType,embedded.VObj.Object.ID.ToString(NumberFormat)+am.bkj(1512984653),null,error);
									else
										embeddedValidator.ValidatePending();
									// All but the last nested validator are disposed here; the
									// finally block disposes the last one and the Doc, even if an
									// exception is thrown.
									if(fileIndex+1<embeddedPdfAData.Count)
									{
										embeddedValidator.Dispose();
										embeddedValidator=null;
										embeddedDoc.Clear();
									}
								}
							}
						}
					}
				}
				finally
				{
					if(embeddedValidator!=null)
						embeddedValidator.Dispose();
					if(embeddedDoc!=null)
						embeddedDoc.Dispose();
				}
			}
			ReleaseUnusedStreams(scope.Streams,scope.UseCounts,ref scope.ToRelease);
			if(fontMap!=null)
			{
				AtomOrObject font;
				uint[] intervals=null;
				foreach(PdfAContentStreamValidator.FontData fontData in fontMap.Values)
				{
					// A font entry with no character set is reported under the first glyph clause,
					// by object id when it has an object or by atom path otherwise.
					if(fontData.FontCharSet==null)
					{
						font=fontData.Font;
						if(font.Object!=null)
							AddErrorFormat(IsPdfAPart2Or3?PdfAClause.Part2_2_11_4_1:PdfAClause.Part1_3_4,GetFormat(am.bkj(1512967825)),font.Object.ID,null,am.bkj(1512576356));
						else
							AddErrorFormat(IsPdfAPart2Or3?PdfAClause.Part2_2_11_4_1:PdfAClause.Part1_3_4,GetEntryFormat(am.bkj(1512576351),am.bkj(1512576312)),font.AtomObjectId,font.AtomObjectPath,am.bkj(1512576356));
					}
					else
					{
						// Intervals are stored as pairs in one flat array, grown only when too
						// small. Example: 3 intervals first allocate max(8, 6) = 8 slots; a later
						// font with 10 intervals needs 20 and gets 2 * max(8, 10) = 20.
						int intervalCount=fontData.FontCharSet.IntervalCount;
						if(intervalCount>0)
						{
							if(intervals==null)
								intervals=new uint[Math.Max(8,2*intervalCount)];
							else
								if(intervals.Length<2*intervalCount)
									intervals=new uint[2*Math.Max(intervals.Length,intervalCount)];
							for(int intervalIndex=0;intervalIndex<intervalCount;intervalIndex++)
								intervals[2*intervalIndex]=fontData.FontCharSet.GetInterval(intervalIndex,out intervals[2*intervalIndex+1]);
							font=fontData.Font;
							// The returned count is compared with the character set size, and
							// fewer means some used characters lack embedded glyph widths. The
							// callback delegate is created once and then reused from the static
							// field.
							intervalCount=contentStreamValidator.Page.GetEmbeddedGlyphWidths(contentStreamValidator.FontDecoder,font.FullNameBytes,font.Object,font.Atom,1,intervals,intervalCount,GlyphWidthsCallback.Callback??(GlyphWidthsCallback.Callback=new ManagedDelegate(GlyphWidthsCallback.Instance.OnGlyphWidths)));
							if(intervalCount<fontData.FontCharSet.Count)
							{
								if(font.Object!=null)
									AddErrorFormat(IsPdfAPart2Or3?PdfAClause.Part2_2_11_4_2:PdfAClause.Part1_3_5,GetFormat(am.bkj(1512967825)),font.Object.ID,null,am.bkj(1512576309));
								else
									AddErrorFormat(IsPdfAPart2Or3?PdfAClause.Part2_2_11_4_2:PdfAClause.Part1_3_5,GetEntryFormat(am.bkj(1512576351),am.bkj(1512576312)),font.AtomObjectId,font.AtomObjectPath,am.bkj(1512576309));
							}
						}
					}
				}
			}
			if(contentStreamValidator!=null)
			{
				contentStreamValidator.Dispose();
				contentStreamValidator=null;
			}
			// Walks the cache backwards so RemoveAt does not shift entries not yet visited. It
			// disposes only entries whose object id is not a key in the use counts, and stops once
			// ToRelease reaches 0.
			if(scope.ToRelease>0)
			{
				int itemIndex=scope.Streams.Count;
				while(itemIndex>0)
				{
					StreamEntry item=scope.Streams[itemIndex-=1];
					if(item.Data!=null&&scope.UseCounts.BinarySearchForKey(item.Obj.ID)<0)
					{
						item.Data.Release=true;
						item.Data.Dispose();
						scope.Streams.RemoveAt(itemIndex);
						if(--scope.ToRelease<=0)
							break;
					}
				}
			}
			// Ids still holding a positive count were never consumed by this pass. Their raw data
			// is tested, any failure is reported, and the raw data is then cleared.
			for(int countIndex=0;countIndex<scope.UseCounts.Count;countIndex++)
			{
				KeyValuePair<int,int> counted=scope.UseCounts[countIndex];
				if(counted.Value>0)
				{
					resolved=ResolveObj(counted.Key,null);
					StreamObject streamObject=resolved.Object as StreamObject;
					if(streamObject!=null)
					{
						if(!streamObject.mIndirectObject.TestStreamRawData())
							ReportStreamRawDataFailure(streamObject);
						GC.KeepAlive(streamObject);
						streamObject.ClearStreamRawData();
					}
				}
			}
			// Part 1 colour check: runs only if a device colour space was signalled. The signals
			// are then re-derived from resource dictionaries, skipping the output intent object,
			// whose id comes from fontsDssExistence. SignaledResources 1, 2 and 0 select RGB, CMYK
			// and Gray, as the flags they drive show.
			if(IsPdfAPart1)
			{
				int outputIntentId=fontsDssExistence==null?0:fontsDssExistence[0];
				bool usesRgb=IsGlobalSignaled(PdfAObjectDefinitions.DeviceRGBGlobalIndex),usesCmyk=IsGlobalSignaled(PdfAObjectDefinitions.DeviceCMYKGlobalIndex),usesGray=IsGlobalSignaled(PdfAObjectDefinitions.DeviceGrayGlobalIndex);
				if(usesRgb|usesCmyk|usesGray)
				{
					usesRgb=false;usesCmyk=false;usesGray=false;
					bool bothFound=false;
					foreach(ValidationObject candidate in ValidationObjects.Values)
					{
						if(candidate.ResourcesList!=null&&candidate.Object.ID!=outputIntentId)
						{
							bool checkRgb=!usesRgb&&candidate.SignaledResources(1),checkCmyk=!usesCmyk&&candidate.SignaledResources(2),checkGray=!usesGray&&candidate.SignaledResources(0);
							if(checkRgb|checkCmyk|checkGray)
							{
								if(candidate.ResourcesList==null||candidate.ResourcesList.Count<=0)
								{
									if(checkRgb)
										usesRgb=true;
									if(checkCmyk)
										usesCmyk=true;
									if(checkGray)
										usesGray=true;
									break;
								}
								else foreach(Atom resources in candidate.ResourcesList)
								{
									DictAtom colorSpaces=resources as DictAtom;
									if(colorSpaces!=null)
										colorSpaces=Resolve(colorSpaces[am.bkj(1512977562)],null) as DictAtom;
									// Resources with no colour space dictionary count as using
									// each device space being checked.
									if(colorSpaces==null||colorSpaces.Count<=0)
									{
										if(checkRgb)
											usesRgb=true;
										if(checkCmyk)
											usesCmyk=true;
										if(!checkGray)
											break;
										usesGray=true;
										break;
									}
									if(checkRgb)
									{
										Atom colorSpace=Resolve(colorSpaces[am.bkj(1512573644)],null);
										// A space counts as used when the entry is missing, or is
										// a non-array whose name matches the device name. An array
										// entry is a redefinition and does not count.
										if(!(colorSpace is ArrayAtom))
										{
											NameAtom colorSpaceName=colorSpace as NameAtom;
											if(colorSpaceName==null||colorSpaceName.Text==am.bkj(1512979282))
												usesRgb=true;
										}
									}
									if(checkCmyk)
									{
										Atom colorSpace=Resolve(colorSpaces[am.bkj(1512573661)],null);
										if(!(colorSpace is ArrayAtom))
										{
											NameAtom colorSpaceName=colorSpace as NameAtom;
											if(colorSpaceName==null||colorSpaceName.Text==am.bkj(1512979234))
												usesCmyk=true;
										}
									}
									if(checkGray)
									{
										Atom colorSpace=Resolve(colorSpaces[am.bkj(1512573603)],null);
										if(!(colorSpace is ArrayAtom))
										{
											NameAtom colorSpaceName=colorSpace as NameAtom;
											if(colorSpaceName==null||colorSpaceName.Text==am.bkj(1512979277))
												usesGray=true;
										}
									}
									if(usesRgb&usesCmyk)
									{
										bothFound=true;
										break;
									}
								}
							}
						}
						if(bothFound)
							break;
					}
					
					// Using both RGB and CMYK is always an error. Any device use then needs an
					// output intent. Only when exactly one of RGB or CMYK is used must the profile
					// signature match it, so gray alone needs just the intent. Example: RGB only
					// with a CMYK profile reports a mismatch.
					if(usesRgb&usesCmyk)
						AddClauseError(PdfAClause.Part1_2_3_3,am.bkj(1512573617));
					if(usesRgb|usesCmyk|usesGray)
					{
						resolved=outputIntentId==0?null:ResolveObj(outputIntentId,null);
						if(resolved==null)
							AddClauseError(PdfAClause.Part1_2_3_3,am.bkj(1512573564));
						else
						{
							if(usesRgb!=usesCmyk)
							{
								IccProfile intentProfile=resolved.Object as IccProfile;
								if(intentProfile!=null)
								{
									if(intentProfile.ColorSpaceSignature!=(usesRgb?am.bkj(1512810690):am.bkj(1512810712)))
										AddErrorFormat(PdfAClause.Part1_2_3_3,am.bkj(1512573454),usesRgb?am.bkj(1512979282):am.bkj(1512979234),usesRgb?am.bkj(1512573862):am.bkj(1512573909));
								}
							}
						}
					}
				}
			}
		}
	}
}
