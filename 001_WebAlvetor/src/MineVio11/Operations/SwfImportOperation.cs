/*
 * Imports frames of a Flash movie into a PDF Doc. Import loads the movie from a file or a stream
 * and throws a PDFException if loading reports an error. ImportMovie then loops over frames,
 * raising a processing event before each frame and a processed event after it. It applies
 * Parameters to the SWF machine once, before the first frame that is not cancelled. ImportFrame
 * moves to the requested frame, fixes up the target region, renders through ImportState and
 * returns the new object. The operation's settings fields are read live by OperationCallbacks
 * while rendering, and the regions are rewritten before each frame when resetRegions is set.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.MineVio14.Internal;
using WebAlvetor.MineVio11.Objects;
using WebAlvetor.MineVio11.Atoms;
using DictCollection = WebAlvetor.FlashEngine.KeyValueList<WebAlvetor.MineVio11.Doc, WebAlvetor.FlashEngine.SwfPdfRenderer>;
using Argb = WebAlvetor.FlashEngine.Argb;
using FlashStageAlign = WebAlvetor.FlashEngine.SwfData.StageAlign;
using FlashScaleMode = WebAlvetor.FlashEngine.SwfData.ScaleMode;
using FlashSwfMachine = WebAlvetor.FlashEngine.SwfMachine;
using FlashSwfMovie = WebAlvetor.FlashEngine.SwfMovie;
using FlashRefRectD = WebAlvetor.FlashEngine.RefRectD;
using FlashSwfPdfRenderer = WebAlvetor.FlashEngine.SwfPdfRenderer;

namespace WebAlvetor.MineVio11.Operations {
/// <summary>
/// Operation to import frames in a Flash movie.
/// </summary>
[Category("Component")]
[Description("Operation to import frames in a Flash movie.")]
public sealed partial class SwfImportOperation: Operation {
	#region Private Fields
	/// <summary>
	/// Target of rendering. ImportFrame requires it to be non-null once a frame is not cancelled,
	/// and the callbacks look up imported objects in its ObjectSoup by ID.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Doc doc;
	/// <summary>
	/// Null means no time-out. HasTimeout reports this, and TimeoutValue reads .Value, so
	/// TimeoutValue may only be read when HasTimeout is true.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private TimeSpan? timeout;
	/// <summary>
	/// Passed to RenderSwf through ToFlashRect. While resetRegions is true it is overwritten with
	/// the stage bounds before every frame, so a value set through the property is replaced.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private XRect backgroundRegion;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private XRect clipRegion;
	/// <summary>
	/// True by default, which makes ImportMovie and ImportFrame replace backgroundRegion and
	/// clipRegion with the current stage bounds each time.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool resetRegions;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private XRect contentRegion;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ContentAlign? contentAlign;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ContentScaleMode? contentScaleMode;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Argb? defaultBackgroundColor;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private SwfParameters parameters;
	#endregion
	#region Constructors
	/// <summary>
	/// <see cref="SwfImportOperation"/> constructor.
	/// </summary>
	[Category("Settings")]
	[Description("SwfImportOperation constructor.")]
	public SwfImportOperation(): base() {
		// New operations reset regions per frame and scale with ExactFit. Setting ContentScaleMode
		// to null makes HasContentScaleMode false instead.
		resetRegions=true;
		contentScaleMode=WebAlvetor.MineVio11.ContentScaleMode.ExactFit;
	}//SwfImportOperation
	#endregion
	#region Dispose
	/// <summary>
	/// Dispose of the Operation.
	/// </summary>
	[Category("Settings")]
	[Description("Dispose of the Operation.")]
	protected override void Dispose(bool disposing) {
		// References are dropped only on an explicit dispose, before the base class disposes
		// itself.
		if(disposing) {
			doc=null;
			backgroundRegion=null;
			clipRegion=null;
			contentRegion=null;
		}
		base.Dispose(disposing);
	}//Dispose
	#endregion
	#region Public Properties
	/// <summary>
	/// The target PDF <see cref="Doc"/>.
	/// </summary>
	[Category("Settings")]
	[Description("The target PDF Document.")]
	public Doc Doc {
		get {
			return doc;
		}
		set {
			doc=value;
		}
	}//Doc
	/// <summary>
	/// The time-out for script execution.
	/// </summary>
	[Category("Settings")]
	[Description("The time-out for script execution.")]
	public TimeSpan? Timeout {
		get {
			return timeout;
		}
		set {
			timeout=value;
		}
	}//Timeout
	/// <summary>
	/// The background region.
	/// </summary>
	[Category("Settings")]
	[Description("The background region.")]
	public XRect BackgroundRegion {
		get {
			return backgroundRegion;
		}
		set {
			backgroundRegion=value;
		}
	}//BackgroundRegion
	/// <summary>
	/// The clip region.
	/// </summary>
	[Category("Settings")]
	[Description("The clip region.")]
	public XRect ClipRegion {
		get {
			return clipRegion;
		}
		set {
			clipRegion=value;
		}
	}//ClipRegion
	/// <summary>
	/// Whether to reset regions to frame bounds before importing a frame.
	/// </summary>
	[Category("Settings")]
	[Description("Whether to reset regions to frame bounds before importing a frame.")]
	public bool ResetRegions {
		get {
			return resetRegions;
		}
		set {
			resetRegions=value;
		}
	}//ResetRegions
	/// <summary>
	/// The content alignment.
	/// </summary>
	[Category("Settings")]
	[Description("The content alignment.")]
	public ContentAlign? ContentAlign {
		get {
			return contentAlign;
		}
		set {
			contentAlign=value;
		}
	}//ContentAlign
	/// <summary>
	/// The content scale mode.
	/// </summary>
	[Category("Settings")]
	[Description("The content scale mode.")]
	public ContentScaleMode? ContentScaleMode {
		get {
			return contentScaleMode;
		}
		set {
			contentScaleMode=value;
		}
	}//ContentScaleMode
	/// <summary>
	/// The parameters for initializing the SWF machine.
	/// </summary>
	[Category("Settings")]
	[Description("The parameters for initializing the SWF machine.")]
	public SwfParameters Parameters {
		get {
			return parameters;
		}
		set {
			parameters=value;
		}
	}//Parameters
	#endregion
	#region Private
#pragma warning disable CS0618
	/// <summary>
	/// Builds the Flash rectangle from the left and bottom corner plus size. For example, left 10,
	/// bottom 20, width 100 and height 50 give RefRectD(10,20,100,50). Null maps to null, so
	/// RenderSwf receives null for an unset region.
	/// </summary>
	private static FlashRefRectD ToFlashRect(XRect rect) {
		if(rect==null) { return null; }
		DirectRect r=rect.DirectRect;
		return new FlashRefRectD(r.Left,r.Bottom,r.Width,r.Height);
	}//ToFlashRect
	/// <summary>
	/// Passes X, Y, Width and Height to SetRect in that order. Null maps to null.
	/// </summary>
	private static XRect ToXRect(FlashRefRectD rect) {
		if(rect==null) { return null; }
		XRect r=new XRect();
		r.SetRect(rect.X,rect.Y,rect.Width,rect.Height);
		return r;
	}//ToXRect
#pragma warning restore CS0618
	#endregion
	#region Operation
	/// <summary>
	/// Import Flash movie frames.
	/// </summary>
	[Category("Operation")]
	[Description("Import Flash movie frames.")]
	public void Import(string path) {
		string error;
		// A non-null error string marks failure, and it is thrown before any frame or event is
		// processed.
		FlashSwfMovie swfMovie=FlashSwfMovie.FromFile(path,out error);
		if(error!=null) { throw WebAlvetor.MineVio14.PDFException.Create(error); }
		ImportMovie(swfMovie);
	}//Import
	/// <summary>
	/// Import Flash movie frames.
	/// </summary>
	[Category("Operation")]
	[Description("Import Flash movie frames.")]
	public void Import(Stream stream,string url) {
		string error;
		FlashSwfMovie swfMovie=FlashSwfMovie.FromStream(stream,url,out error);
		if(error!=null) { throw WebAlvetor.MineVio14.PDFException.Create(error); }
		ImportMovie(swfMovie);
	}//Import
	#endregion
	#region Core
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	private partial struct ImportState {
		/// <summary>
		/// Adapter that gives SwfRenderCore access to the operation through IOperation. Every
		/// property reads the operation's fields at call time, so changes made in event handlers
		/// between frames take effect on the next render.
		/// </summary>
		internal struct OperationCallbacks: IOperation<InfoWrapper> {
			#region Private Fields
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private SwfImportOperation operation;
			#endregion
			#region Constructors
			public OperationCallbacks(SwfImportOperation op) {
				operation=op;
			}//OperationCallbacks
			#endregion
			#region Implementation
			public bool HasTimeout {
				get {
					return operation.timeout!=null;
				}
			}//HasTimeout
			/// <summary>
			/// Valid only when HasTimeout is true; otherwise .Value on the null TimeSpan? throws.
			/// </summary>
			public TimeSpan TimeoutValue {
				get {
					return operation.timeout.Value;
				}
			}//TimeoutValue
			public bool HasContentScaleMode {
				get {
					return operation.contentScaleMode!=null;
				}
			}//HasContentScaleMode
			/// <summary>
			/// The enum cast maps by underlying integer value, so ContentScaleMode members must
			/// line up numerically with the Flash ScaleMode members. The same holds for
			/// ContentAlign and StageAlign.
			/// </summary>
			public FlashScaleMode ContentScaleModeValue {
				get {
					return (FlashScaleMode)operation.contentScaleMode.Value;
				}
			}//ContentScaleModeValue
			public bool HasContentAlign {
				get {
					return operation.contentAlign!=null;
				}
			}//HasContentAlign
			public FlashStageAlign ContentAlignValue {
				get {
					return (FlashStageAlign)operation.contentAlign.Value;
				}
			}//ContentAlignValue
			public Argb? DefaultBackgroundColor {
				get {
					return operation.defaultBackgroundColor;
				}
			}//DefaultBackgroundColor
			/// <summary>
			/// Reports contentRegion by its left and top corner, while ToFlashRect uses left and
			/// bottom. A region with left 5, top 80, width 40 and height 30 yields x=5, y=80,
			/// width=40, height=30.
			/// </summary>
			public bool GetRegion(out double x,out double y,out double width,out double height) {
				XRect rect=operation.contentRegion;
				if(rect==null) {
					x=0;
					y=0;
					width=0;
					height=0;
					return false;
				}
				DirectRect r=rect.DirectRect;
				x=r.Left;
				y=r.Top;
				width=r.Width;
				height=r.Height;
				return true;
			}//GetRegion
#pragma warning disable 618
			/// <summary>
			/// Translates the engine's object into the Doc's own object by ID, or null when there
			/// is none. It returns the handler's Tag so the render core can hand it back to
			/// OnProcessedObject.
			/// </summary>
			public object OnProcessingObject(WebAlvetor.MineVio14.Objects.IndirectObject o,InfoWrapper dataInfo) {
				ProcessingObjectEventArgs processingEventArgs=new ProcessingObjectEventArgs(
					o==null?null:operation.Doc.ObjectSoup[o.ID],dataInfo.Info);
				operation.OnProcessingObject(processingEventArgs);
				return processingEventArgs.Tag;
			}//OnProcessingObject
			public void OnProcessedObject(WebAlvetor.MineVio14.Objects.IndirectObject o,bool replaced,object tag) {
				ProcessedObjectEventArgs processedEventArgs=new ProcessedObjectEventArgs(
					o==null?null:operation.Doc.ObjectSoup[o.ID],replaced);
				processedEventArgs.Tag=tag;
				operation.OnProcessedObject(processedEventArgs);
			}//OnProcessedObject
#pragma warning restore 618
			/// <summary>
			/// Derives the new info from initialInfo when it holds one; otherwise it starts a fresh
			/// ProcessingInfo of the given source type.
			/// </summary>
			public InfoWrapper NewProcessingInfo(WebAlvetor.MineVio14.Operations.ProcessingSourceType sourceType,InfoWrapper initialInfo) {
				return new InfoWrapper(initialInfo.Info==null?new ProcessingInfo((ProcessingSourceType)sourceType):
					new ProcessingInfo((ProcessingSourceType)sourceType,initialInfo.Info));
			}//NewProcessingInfo
			#endregion
		}//OperationCallbacks
		/// <summary>
		/// Thin wrapper so the render core can set geometry and background on a ProcessingInfo
		/// through IProcessingInfo.
		/// </summary>
		internal struct InfoWrapper: IProcessingInfo {
			#region Public Fields
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			public readonly ProcessingInfo Info;
			#endregion
			#region Constructors
			public InfoWrapper(ProcessingInfo info) {
				Info=info;
			}//InfoWrapper
			#endregion
			#region Implementation
			public bool IsNull {
				get {
					return Info==null;
				}
			}//IsNull
			/// <summary>
			/// Forwards to Info without a check, so callers must test IsNull first; on a null Info
			/// the call throws NullReferenceException.
			/// </summary>
			public void SetX(double? value) {
				Info.SetX(value);
			}//SetX
			public void SetY(double? value) {
				Info.SetY(value);
			}//SetY
			public void SetWidth(double? value) {
				Info.SetWidth(value);
			}//SetWidth
			public void SetHeight(double? value) {
				Info.SetHeight(value);
			}//SetHeight
			public void SetBackgroundColor(string color) {
				Info.SetBackgroundColor(color);
			}//SetBackgroundColor
			#endregion
		}//InfoWrapper
		#region Private Fields
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private SwfRenderCore<InfoWrapper,OperationCallbacks> renderCore;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DictCollection renderers;
		#endregion
		#region Constructors
		/// <summary>
		/// Each import builds a fresh state around the movie, with callbacks bound to this
		/// operation.
		/// </summary>
		public ImportState(SwfImportOperation op,FlashSwfMovie movie) {
			renderCore=new SwfRenderCore<InfoWrapper,OperationCallbacks>(new OperationCallbacks(op),movie);
			renderers=new DictCollection();
		}//ImportState
		#endregion
	}//ImportState
	#region Private
	private void ImportMovie(FlashSwfMovie swfMovie) {
		// Defaults: index -1, a FormXObject result, no resources, no transform and no options. A
		// null region makes ImportFrame inherit the Doc's rect and transform.
		ImportMovie(swfMovie,-1,ObjectType.FormXObject,null,null,
			null,null,SwfImportOptions.None);
	}//ImportMovie
	private void ImportMovie(FlashSwfMovie swfMovie,
		int index,ObjectType resultType,StreamObject resource,IndirectObject indirectResource,
		XRect region,XTransform transform,
		SwfImportOptions importOptions) {
		ImportState state=new ImportState(this,swfMovie);
		ProcessingInfo info=CreateProcessingInfo(ref state);
		bool isMachineInitialized=false;
		// The loop ends only when info.FrameNumber reads null after the processing event has run.
		// That value depends on event handlers and on the info cloned at the end of each pass.
		for(;;) {
			if(resetRegions) {
				FlashRefRectD r=state.GetMachine().StageBounds;
				backgroundRegion=ToXRect(r); // background
				clipRegion=ToXRect(r); // clip
			}
			ProcessingObjectEventArgs processingEventArgs=new ProcessingObjectEventArgs(null,info);
			OnProcessingObject(processingEventArgs);
			long? frameNumber=info.FrameNumber;
			if(frameNumber==null) { break; }
			if(!processingEventArgs.Cancel) {
				// Parameters are applied to the machine at most once, and only once a frame is not
				// cancelled. If every frame is cancelled, they are never applied.
				if(!isMachineInitialized) {
					isMachineInitialized=true;
					if(Parameters!=null) {
						Parameters.ApplyTo(state.GetMachine()); // once
					}
				}
				IndirectObject destination=null;
				// When GotoFrame fails, no frame is imported and the processed event reports a
				// null object with the replaced flag false.
				if(state.GotoFrame(frameNumber.Value)) {
					destination=ImportFrame(ref state,info,
						index,resultType,resource,indirectResource,
						region,transform,importOptions);
				}
				ProcessedObjectEventArgs processedEventArgs=new ProcessedObjectEventArgs(
					destination,destination!=null);
				// Carries the handler's Tag from the processing event into the matching processed
				// event.
				processedEventArgs.Tag=processingEventArgs.Tag;
				OnProcessedObject(processedEventArgs);
			}
			// Builds the info for the next pass as an ImageFrame clone that keeps the frame count.
			info=info.CloneForFrame(ProcessingSourceType.ImageFrame,null,info.FrameCount,false);
		}
	}//ImportMovie
	/// <summary>
	/// Seeds the first event with frame 1, the movie's frame count and rate, and the machine's
	/// stage bounds as X, Y, Width and Height.
	/// </summary>
	private ProcessingInfo CreateProcessingInfo(ref ImportState state) {
		ProcessingInfo info=new ProcessingInfo(ProcessingSourceType.MultiFrameImage);
		info.SetFrameNumber(1);
		FlashSwfMovie swfMovie=state.GetMovie();
		info.SetFrameCount(swfMovie.FrameCount);
		info.SetFrameRate(swfMovie.FrameRate.Float);
		FlashRefRectD r=state.GetMachine().StageBounds;
		info.SetX(r.X);
		info.SetY(r.Y);
		info.SetWidth(r.Width);
		info.SetHeight(r.Height);
		return info;
	}//CreateProcessingInfo
	private IndirectObject ImportFrame(ref ImportState state,ProcessingInfo info,
		int index,ObjectType resultType,StreamObject resource,IndirectObject indirectResource,
		XRect region,XTransform transform,
		SwfImportOptions importOptions) {
		if(resetRegions) {
			FlashRefRectD r=state.GetMachine().StageBounds;
			backgroundRegion=ToXRect(r); // background
			clipRegion=ToXRect(r); // clip
		}
		IndirectObject result=null;
		// fill in the processing info
		info=new ProcessingInfo(ProcessingSourceType.ImageFrame,info);
		info.SetHandled(false);
		info.SetBackgroundColor(XUtils.ToXColorString(state.GetBackgroundColor()));
		ProcessingObjectEventArgs processingEventArgs=new ProcessingObjectEventArgs(null,info);
		OnProcessingObject(processingEventArgs);
		// A cancelled frame skips rendering and the processed event, and returns null.
		if(!processingEventArgs.Cancel) {
		// test doc
		if(doc==null) {
			throw new NullReferenceException(am.bkj(1512986194));
		}
			try {
				// The state holds this info only while rendering; the finally block clears it even
				// when rendering throws.
				state.SetProcessingInfo(info);
				if(region==null) { // inherit from doc
					region=doc.Rect;
					transform=doc.Transform;
				}
				SwfPreRenderData prerender=default(SwfPreRenderData);
				WebAlvetor.FlashEngine.MatrixD longBoxInPage=null;
				// The box-move optimisation applies only to a plain FormXObject with no existing
				// resource to render into.
				if(resource==null && indirectResource==null && resultType==ObjectType.FormXObject) {
					// optimize box move and scale
					DirectRect targetRect=region.DirectRect;
					double scaleX,scaleY; // scale factors
					// When GetScale succeeds, for example with scale 2 and 2 and a target at left
					// 100, bottom 200, width 300, height 400, and no transform, the matrix is
					// (0.5,0,0,0.5,100,200). The region becomes 0,0,600,800, and the prerender
					// translation is -100,-200.
					if(SwfUtils.GetScale(targetRect.Width,targetRect.Height,out scaleX,out scaleY)) {
						if(transform==null) {
							longBoxInPage=new WebAlvetor.FlashEngine.MatrixD(
								1.0/scaleX,0.0,0.0,1.0/scaleY,
								targetRect.Left,targetRect.Bottom);
						} else {
							// With an existing transform, its six elements are combined with the
							// translation and inverse scale.
							double[] elements=transform.Elements;
							WebAlvetor.FlashEngine.MatrixD m=new WebAlvetor.FlashEngine.MatrixD(
								elements[0],elements[1],elements[2],elements[3],elements[4],elements[5]);
							m.Translate(targetRect.Left,targetRect.Bottom);
							m.Scale(1.0/scaleX,1.0/scaleY);
							// The composed matrix is kept only if it passes IsVeryInvertible;
							// otherwise longBoxInPage stays null and the region and transform are
							// left untouched.
							if(m.IsVeryInvertible) { longBoxInPage=m; }
						}
						// The transform is folded into the matrix, so rendering happens in a
						// scaled box at the origin.
						if(longBoxInPage!=null) {
							// clear away transform
							transform=null;
							// new target rect
							region=new XRect();
							region.SetRect(0,0,scaleX*targetRect.Width,scaleY*targetRect.Height);
							prerender.HasTransform=true;
							prerender.ScaleX=scaleX;
							prerender.ScaleY=scaleY;
							prerender.TranslateX=-targetRect.Left;
							prerender.TranslateY=-targetRect.Bottom;
						}
					}
				}
				// Null regions reach RenderSwf as null Flash rectangles.
				result=state.RenderSwf(doc,ToFlashRect(backgroundRegion),ToFlashRect(clipRegion),
					index,resultType,resource,indirectResource,
					region,transform,
					importOptions,
					ref prerender);
				// The saved matrix is written as six numbers, in the order 00, 01, 10, 11, 20, 21,
				// into the result's dictionary under a key from am.bkj. This happens only when
				// rendering produced an object.
				if(result!=null && longBoxInPage!=null) {
					ArrayAtom matrixArray=new ArrayAtom();
					matrixArray.Add(longBoxInPage.Matrix00);
					matrixArray.Add(longBoxInPage.Matrix01);
					matrixArray.Add(longBoxInPage.Matrix10);
					matrixArray.Add(longBoxInPage.Matrix11);
					matrixArray.Add(longBoxInPage.Matrix20);
					matrixArray.Add(longBoxInPage.Matrix21);
					((DictAtom)result.Atom)[am.bkj(1512977176)]=matrixArray;
				}
			} finally {
				state.SetProcessingInfo(null);
			}
			// report success or failure
			ProcessedObjectEventArgs processedEventArgs=new ProcessedObjectEventArgs(null,result!=null);
			processedEventArgs.Tag=processingEventArgs.Tag;
			OnProcessedObject(processedEventArgs);
		}
		return result;
	}//ImportFrame
	#endregion
	#endregion
}//SwfImportOperation
/// <summary>
/// Parameters for initializing the SWF machine.
/// </summary>
[Category("Settings")]
[Description("Parameters for initializing the SWF machine.")]
public sealed class SwfParameters {
	#region Private Fields
	/// <summary>
	/// Applied by ApplyTo only when SwfUtils.TryGetWithinPositiveInt32 accepts it. Null or rejected
	/// values leave the machine's setting unchanged.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double? stageWidth;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double? stageHeight;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ContentAlign? stageAlign;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ContentScaleMode? stageScaleMode;
	/// <summary>
	/// Null skips applying Flash variables. Otherwise the pairs are handed to
	/// SwfUtils.ApplyFlashVars.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private IEnumerable<KeyValuePair<string,object>> flashVars;
	#endregion
	#region Constructors
	/// <summary>
	/// <see cref="SwfParameters"/> constructor.
	/// </summary>
	public SwfParameters() {
	}//SwfParameters
	#endregion
	#region Public Properties
	/// <summary>
	/// The stage width in twips when the scale mode is NoScale.
	/// </summary>
	[Category("Settings")]
	[Description("The stage width in twips when the scale mode is NoScale.")]
	public double? StageWidth {
		get {
			return stageWidth;
		}
		set {
			stageWidth=value;
		}
	}//StageWidth
	/// <summary>
	/// The stage height in twips when the scale mode is NoScale.
	/// </summary>
	[Category("Settings")]
	[Description("The stage height in twips when the scale mode is NoScale.")]
	public double? StageHeight {
		get {
			return stageHeight;
		}
		set {
			stageHeight=value;
		}
	}//StageHeight
	/// <summary>
	/// The stage alignment.
	/// </summary>
	[Category("Settings")]
	[Description("The stage alignment.")]
	public ContentAlign? StageAlign {
		get {
			return stageAlign;
		}
		set {
			stageAlign=value;
		}
	}//StageAlign
	/// <summary>
	/// The stage scale mode.
	/// </summary>
	[Category("Settings")]
	[Description("The stage scale mode.")]
	public ContentScaleMode? StageScaleMode {
		get {
			return stageScaleMode;
		}
		set {
			stageScaleMode=value;
		}
	}//StageScaleMode
	/// <summary>
	/// The Flash variables.
	/// </summary>
	[Category("Settings")]
	[Description("The Flash variables.")]
	public IEnumerable<KeyValuePair<string,object>> FlashVars {
		get {
			return flashVars;
		}
		set {
			flashVars=value;
		}
	}//FlashVars
	#endregion
	#region Internal
	/// <summary>
	/// Pushes each setting to the machine only when it is present, using the same enum casts as the
	/// callbacks. ImportMovie calls this once, before the first imported frame.
	/// </summary>
	internal void ApplyTo(FlashSwfMachine machine) {
		double value;
		if(SwfUtils.TryGetWithinPositiveInt32(stageWidth,out value)) {
			machine.SetStageNoScaleWidth(value);
		}
		if(SwfUtils.TryGetWithinPositiveInt32(stageHeight,out value)) {
			machine.SetStageNoScaleHeight(value);
		}
		if(stageAlign!=null) {
			machine.StageAlign=(FlashStageAlign)stageAlign.Value;
		}
		if(stageScaleMode!=null) {
			machine.ScaleMode=(FlashScaleMode)stageScaleMode.Value;
		}
		if(flashVars!=null) {
			SwfUtils.ApplyFlashVars(machine,flashVars);
		}
	}//ApplyTo
	#endregion
}//SwfParameters
}
