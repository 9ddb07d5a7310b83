/*
 * Reads an SWF movie from a stream in two steps: ReadFullHeader first, then ReadBody.
 * ProcessHeader may replace the tag reader's underlying stream with an inflating or
 * position-tracking wrapper, and it picks the legacy string encoding. ReadBody walks the tags and
 * groups control tags into frames by recording, for each frame, where its control tags end. It
 * also collects definitions, exports and frame labels. ReadControlTagList is also handed to the
 * tag reader as a callback, so it can run nested; the label state it shares with ResolveFrameLabel
 * is therefore saved and restored around each run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed partial class SwfReader : IDisposable {
	// Public.
	//~public:

		public
		SwfReader([NotNullAttribute] Stream stream, bool leaveOpen) {

			this.stream = stream;
			// Binding Find below to a struct field boxes a copy of the map, so the map is
			// initialized first to let that copy see the same inner tag dictionary.
			this.definitions.Initialize();
			this.exports.Initialize();

			this.tagReader = new SwfTagReader(new BitStream(stream));
			this.tagReader.MapDefinition = new SwfTagReader.MapDefinitionMethod(this.definitions.Find);
			this.tagReader.ReadControlTagList = new SwfTagReader.ReadControlTagListMethod(this.ReadControlTagList);
			this.tagReader.RequestResolveFrameLabel = new SwfTagReader.RequestResolveFrameLabelMethod(this.ResolveFrameLabel);

			this.leaveOpen = leaveOpen;
		}


		public void
		Close() {

			if (!this.leaveOpen) {
				// This closes the innermost stream the tag reader holds, which after ProcessHeader
				// may be the inflating wrapper rather than the caller's stream.
				this.tagReader.BaseStream.BaseStream.Close();
			}
			this.stream = null;
		}

		public void
		Dispose() {

			this.Close();
		}



		public String
		ReadFullHeader(ref SwfHeader outHeader, out int outHeaderLength) {

			// The fixed SWF prefix (signature, version and file length) takes 8 bytes;
			// ReadMovieHeader adds the rest of the header length.
			outHeaderLength = 8;

			String error = this.tagReader.ReadHeader(ref outHeader);
			if (error != null) {
				return error;
			}

			// This is passed by reference because a compressed movie clears leaveOpen, so that
			// Close then disposes the inflating wrapper it created.
			error = SwfReader.ProcessHeader(ref outHeader, this.tagReader, ref this.leaveOpen);
			if (error != null) {
				return error;
			}

			return this.tagReader.ReadMovieHeader(ref outHeader, ref outHeaderLength);
		}


		public String
		ReadBody(
			[NotNullAttribute]			SwfMovie							outMovie,
								ref		SwfHeader							header,
										int									headerLength,
								ref		SwfFrameControlList					outFrameControlList,
			[NotNullAttribute]			Dictionary<String, SwfDefinitionTag>	outAssetDict
		) {

			this.tagReader.Movie = outMovie;

			Int32 frameCount = (Int32)header.FrameCount;
			// The bytes left are the movie length minus the header length, or 0 if the header
			// length is out of range; for example 1000 - 21 gives 979.
			String error = this.ReadControlTagList(
				ref outFrameControlList,
				ref frameCount,
				(headerLength < 0 || headerLength >= (long)header.MovieLength) ? (uint)(0) : (uint)(header.MovieLength - (uint)headerLength)
			);


			// Reference comparison works because the string literal is interned, so only that
			// exact marker matches.
			if (error != null && Object.ReferenceEquals(error, "HIT_END")) {
				//+
				// Swf20-p355.
				//
				//  Note that tag data may be all 0xFF because extra disk space was allocated for it.
				//  When this occurs, the data following the end of the last tag end marker bit is undefined.
				//  To detect this condition, SWF8 stores the current position within SetBackgroundColor tag.
				//  This may not occur for older SWFs.
				//~
				Int64 endPos = this.tagReader.BaseStream.BaseStream.Position;
				// The end marker is accepted only if the stream stopped exactly at the declared
				// movie length; otherwise both numbers are appended to the error.
				if (endPos != header.MovieLength) {
					error = String.Format("{0} ({1} > {2})",
						error,
						header.MovieLength,
						endPos
					);
				}
				else {
					error = null;

					if (frameCount < header.FrameCount) {
						// This trims the frame list to the frames actually read; for example a
						// header claiming 10 frames with 7 read gives 7 entries.
						Array.Resize(ref outFrameControlList.FrameControlEndIndexList, frameCount);
					}
				}
			}


			if (error == null) {
				// Exported names are attached to their definitions only when the whole body parsed
				// without error.
				this.exports.AddDefinitionsTo(this.definitions, outAssetDict);
			}


			this.tagReader.Movie = null;

			// Per-movie state is cleared so a later ReadBody does not see stale definitions or
			// exports.
			this.definitions.Clear();
			this.exports.Clear();

			return error;
		}



	// Private.
	//~private:

		private String
		ReadControlTagList(
			ref		SwfFrameControlList					frameControlList,
			ref		Int32								frameCount,
					UInt32								bytesLeft
		) {

			List<SwfControlTag> controlTagList = frameControlList.ControlList;
			if (controlTagList == null) {
				controlTagList = new List<SwfControlTag>();
				frameControlList.ControlList = controlTagList;
			}
			else {
				controlTagList.Clear();
			}

			// At least one slot is kept so that an End tag following control tags still has an
			// entry to close.
			if (frameCount < 1) {
				frameCount = 1;
			}

			Int32[] arr = frameControlList.FrameControlEndIndexList;
			if (arr == null || arr.Length != frameCount) {
				arr = frameControlList.FrameControlEndIndexList = new Int32[frameCount];
			}
			else {
				Array.Clear(arr, 0, arr.Length);
			}

			// The outer run's label state is saved because a nested run through the tag reader
			// callback replaces it until the restore below.
			Dictionary<String, Int32> saveLabelIndex = this.frameLabelIndex;
			this.frameLabelIndex = frameControlList.FrameLabelIndexDictionary;
			if (this.frameLabelIndex == null) {
				frameControlList.FrameLabelIndexDictionary = this.frameLabelIndex = new Dictionary<String, Int32>(StringComparer.Ordinal);
			}
			else {
				this.frameLabelIndex.Clear();
			}

			Dictionary<String, List<SwfGoToLabelAction>> saveLabelToGoTo = this.pendingLabelActions;
			this.pendingLabelActions = new Dictionary<String, List<SwfGoToLabelAction>>(StringComparer.Ordinal);

			SwfUniqueTags uniqueTags = this.tagReader.Movie.UniqueTags;



			Int32 frameIndex = 0;
			SwfTag tag = null;
			String error = null;

			while ((error = this.tagReader.ReadTag(ref tag)) == null) {
				SwfControlTag controlTag = tag as SwfControlTag;
				if (controlTag != null) {
					controlTagList.Add(controlTag);
				}
				else if (tag != null) {
					SwfDefinitionTag assetTag = tag as SwfDefinitionTag;
					if (assetTag != null) {
						this.definitions.Add(assetTag);
					}
					else if (Object.ReferenceEquals(tag, SwfShowFrameTag.Instance)) {

						// Each entry is the exclusive end index into the control tag list for that
						// frame; for example 3 control tags before the first ShowFrame give arr[0]
						// = 3.
						arr[frameIndex] = controlTagList.Count;
						if (++frameIndex >= frameCount) { break; }
					}
					else if (Object.ReferenceEquals(tag, SwfEndTag.Instance)) {

						// Control tags left after the last ShowFrame form one more frame; for
						// example arr[1] = 5 and 7 tags give arr[2] = 7 and frameIndex 3.
						Int32 count = (frameIndex > 0) ? arr[frameIndex - 1] : 0;
						if (count < controlTagList.Count) {
							arr[frameIndex] = controlTagList.Count;
							frameIndex += 1;
						}
						break;
					}
					else {

						switch (tag.TagType) {

							case SwfTagType.JpegTables:
								// Only the first JpegTables tag is kept.
								if (uniqueTags.JpegTablesTag == null) {
									uniqueTags.JpegTablesTag = tag as SwfJpegTablesTag;
								}
								break;

							case SwfTagType.FrameLabel:

								SwfFrameLabelTag frameLabelTag = (SwfFrameLabelTag)tag;
								//+
								// Swf20-p169 states, "Each label should be unique, if both Frame 1 and Frame 20
								// are given the same label, GotoLabel \"Frame1\" will always go to frame 1".
								//~
								if (!this.frameLabelIndex.ContainsKey(frameLabelTag.Label)) {
									// The label points at the frame still being built, since that
									// frame's ShowFrame has not yet been read.
									this.frameLabelIndex.Add(frameLabelTag.Label, frameIndex);

									//+
									// Process any outstanding actions now that the frame label is resolved.
									//~
									List<SwfGoToLabelAction> goToLabelList;
									if (this.pendingLabelActions.TryGetValue(frameLabelTag.Label, out goToLabelList)) {
										this.pendingLabelActions.Remove(frameLabelTag.Label);
										for (Int32 i = 0; i < goToLabelList.Count; i++) {
											// Goto actions that were read before this label now
											// receive its frame index.
											goToLabelList[i].FrameIndex = frameIndex;
										}
									}
								}
								break;

							case SwfTagType.ExportAssets:
								SwfExportAssetsTag exportTag = (SwfExportAssetsTag)tag;
								this.exports.Add(exportTag.Assets);
								break;
						}
					}
				}
			} // Loop.


			this.frameLabelIndex = saveLabelIndex;
			this.pendingLabelActions = saveLabelToGoTo;
			// The caller gets the number of frames actually closed, which can be fewer than
			// requested.
			frameCount = frameIndex;

			return error;
		}


		public static String
		ProcessHeader(
			[NotNullAttribute] [In] ref	SwfHeader					header,
			[NotNullAttribute]			SwfTagReader				reader,
									ref	Boolean						leaveOpen
		) {

			Stream stream = reader.BaseStream.BaseStream;
			if (!header.Compressed) {
				// Eight header bytes are already consumed, so the wrapper starts its position at 8
				// and stays comparable with MovieLength.
				if (stream is not PositionStream && !stream.CanSeek) {

					PositionStream seekableStream = new PositionStream(stream);
					seekableStream.ResetPosition(8);
					reader.BaseStream = new BitStream(seekableStream);
				}
			}
			else {

				//+
				// Decompressor header.
				//~
				UInt16 zHeader = 0;
				reader.BaseStream.ReadBigEndianUInt16(reader.Buffer, ref zHeader);
				// A zlib header read big-endian must be a multiple of 31, use compression method 8
				// (deflate) and have no preset dictionary; the combined mask checks both
				// conditions at once before the separate checks name the failure.
				if ((zHeader % 31) != 0) {
					return "ZLIB_HEADER";
				}
				if ((zHeader & 0xF20) != 0x800) {
					if ((zHeader & 0xF00) != 0x800) {
						return "ZLIB_METHOD";
					}
					if ((zHeader & 0x20) != 0) {
						return "ZLIB_DICT";
					}
				}


				PositionDeflateStream zStream = new PositionDeflateStream(stream, System.IO.Compression.CompressionMode.Decompress, leaveOpen);
				// The inflating stream counts positions from 8, so its positions match the
				// uncompressed movie length.
				zStream.ResetPosition(8);
				reader.BaseStream = new BitStream(zStream);
				leaveOpen = false;
			}


			reader.Version = header.Version;
			// Before version 6, strings use a legacy code page: the system default if it is 932 or
			// 1252, else 932 if the Windows code page is 932, else 1252.
			if (header.Version < 6) {
				Encoding oldEncoding = Encoding.Default;
				if (oldEncoding.CodePage == 932 || oldEncoding.CodePage == 1252) {
					reader.OldEncoding = oldEncoding;
				}
				else if (oldEncoding.WindowsCodePage == 932) {
					reader.OldEncoding = CodePagesEncodingProvider.Instance.GetEncoding(932);
				}
				else {
					reader.OldEncoding = CodePagesEncodingProvider.Instance.GetEncoding(1252);
				}
			}

			return null;
		}

		private void
		ResolveFrameLabel(
			[NotNullAttribute]						String						label,
			[NotNullAttribute]						SwfGoToLabelAction			action
		) {

			// TryGetValue writes straight into the action's field, and a miss then sets it to -1
			// until a later FrameLabel tag patches it.
			if (!this.frameLabelIndex.TryGetValue(label, out action.FrameIndex)) {
			
				//+
				// Reference the action by label.
				//~
				action.FrameIndex = -1;

				List<SwfGoToLabelAction> list;
				if (this.pendingLabelActions.TryGetValue(label, out list)) {
					list.Add(action);
				}
				else {
					list = new List<SwfGoToLabelAction>();
					list.Add(action);
					this.pendingLabelActions.Add(label, list);
				}
			}
		}



		[SuppressMessage("Performance", "CA1815:Override equals and operator equals on value types", Justification = "")]
		private partial struct
		DefinitionMap {
			/// <summary>
			/// Definition tags keyed by character id.
			/// </summary>
			[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	private	SortedDictionary<UInt16,SwfDefinitionTag>	tags;
		}
		[SuppressMessage("Performance", "CA1815:Override equals and operator equals on value types", Justification = "")]
		private partial struct
		ExportMap {
			/// <summary>
			/// Export names keyed by character id.
			/// </summary>
			[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]	private	SortedDictionary<UInt16,String>	names;
		}


		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private		Stream						stream;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private		Boolean						leaveOpen;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private		DefinitionMap							definitions;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private		ExportMap							exports;
		/// <summary>
		/// Label to frame index for the run in progress; the first occurrence of a label wins.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private		Dictionary<String,Int32>						frameLabelIndex;
		/// <summary>
		/// Goto actions still waiting for their label; any left at the end of a run keep FrameIndex
		/// -1.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private		Dictionary<String,List<SwfGoToLabelAction>>	pendingLabelActions;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private		SwfTagReader				tagReader;
	}
}
