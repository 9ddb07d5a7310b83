/*
 * Wraps a native rectangle handle in a COM-visible managed rectangle and forwards every geometry
 * read and write to that handle. Most mutating members write to the native rect first and then
 * call SyncToDoc, which pushes the new value into a document through an optional synchronizer; Pin
 * changes and SetContext do not sync. Static factories build rects from sides, points, number
 * lists and four-entry PDF arrays. Managed helpers test containment, overlap and segment crossing
 * on the normalised MinX..MaxY extents. Native memory is freed on Dispose or finalization only
 * when no owner object was supplied, and the GC.KeepAlive calls after native calls keep the
 * wrapper from being finalized while its handle is still in use.
 */
namespace WebAlvetor.ABCpdf14 {
		using System;
		using System.Runtime.InteropServices;

		/// <summary>
		/// A rectangle whose state lives in native memory: Left, Bottom, Width, Height and Pin are
		/// all read back from mRect on each access, so no managed copy of the coordinates can go
		/// stale.
		/// </summary>
		[ ClassInterface( ClassInterfaceType.None ), ProgId( "ABCpdf14.XRect" ),
		Guid( "C3D67F29-B49B-4CC0-8BB2-7CC14BF8C4D9" )]
		[System.ComponentModel.Category("Component")] 
		[System.ComponentModel.Description("XRect class.")] 
		[System.Diagnostics.DebuggerDisplay("\\{ Left = {Left} Bottom = {Bottom} Width = {Width} Height = {Height} \\}")]
		[ComVisible(true), ComDefaultInterface(typeof(WebAlvetor.ABCpdf14.Internal.IXRect))] 
		public class XRect : System.IDisposable, WebAlvetor.ABCpdf14.Internal.IXRect, System.IEquatable<XRect>, System.IComparable<XRect> {
			/// <summary>
			/// Native rectangle handle behind every property. Calls on it are followed by
			/// GC.KeepAlive(this) so that the finalizer, which deletes the handle, cannot run while
			/// a native call is still using it.
			/// </summary>
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
			internal WebAlvetor.ABCpdf14.Internal.NRect mRect;

			/// <summary>
			/// When non-null, another object owns the native rect, and Dispose drops the handle
			/// without deleting it.
			/// </summary>
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
			private object mOwner;
			/// <summary>
			/// Container used by the Rectangle getter: self when built from a handle with no
			/// container, a synthetic rect of a given height, or null for publicly constructed
			/// rects.
			/// </summary>
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
			private XRect mContainer;
			/// <summary>
			/// When set, mutations are pushed to a document through it and UpdateXRectFromDoc pulls
			/// values back; it is null for every rect built by the public constructors and
			/// factories.
			/// </summary>
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
			private DocToXRectSynchonizer mSync;

			/// <summary>
			/// Wraps an existing native rect without creating one; a null container makes the rect
			/// its own container, and a non-null owner stops Dispose from deleting the handle.
			/// </summary>
			internal XRect(WebAlvetor.ABCpdf14.Internal.NRect rect, XRect inContainer, object inOwner) {
				mRect = rect;
				mOwner = inOwner;
				mContainer = inContainer == null ? this : inContainer;
				mSync = null;
			}

			/// <summary>
			/// Wraps an existing native rect and gives it a freshly allocated container whose only
			/// set value is its height, which the Rectangle getter can then use as the top for
			/// flipping Y.
			/// </summary>
			internal XRect(WebAlvetor.ABCpdf14.Internal.NRect rect, int inContainerHeight, object inOwner) {
				mRect = rect;
				mOwner = inOwner;
				mContainer = new XRect();
				mContainer.Height = inContainerHeight;
				mSync = null;
			}
			
			/// <summary>
			/// Allocates a new native rect tied to a document synchronizer, so property setters
			/// write through to the document.
			/// </summary>
			internal XRect(DocToXRectSynchonizer sync) {
				mRect = WebAlvetor.ABCpdf14.Internal.NRect.New();
				// A null handle means native allocation failed; throwing here stops any later
				// member from running against an unusable handle.
				if (mRect.IsNull) {
					throw PDFException.Create(am.bkj(1512996410));
				} // if
				mOwner = null;
				mContainer = null;
				mSync = sync;
			}


			/// <summary>
			/// Allocates and owns a new native rect with no owner, container or synchronizer, so
			/// Dispose deletes it and no setter touches a document.
			/// </summary>
			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("XRect constructor.")] 
			public XRect() {
				mRect = WebAlvetor.ABCpdf14.Internal.NRect.New();
				if (mRect.IsNull) {
					throw PDFException.Create(am.bkj(1512996410));
				} // if
				mOwner = null;
				mContainer = null;
				mSync = null;
			} // ctor


			/// <summary>
			/// Same allocation as the default constructor, after which the native side parses the
			/// string into the rect.
			/// </summary>
			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("XRect constructor.")] 
			public XRect(string value) {
				mRect = WebAlvetor.ABCpdf14.Internal.NRect.New();
				if (mRect.IsNull) {
					throw PDFException.Create(am.bkj(1512996410));
				} // if
				mOwner = null;
				mContainer = null;
				mRect.String = value;
				mSync = null;
				// Keeps the object reachable until the native string parse above has returned.
				GC.KeepAlive(this);
			} // ctor

			/// <summary>
			/// Every instance returns the same shared factory object.
			/// </summary>
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
			WebAlvetor.ABCpdf14.Internal.IComFactory WebAlvetor.ABCpdf14.Internal.IXRect.ComFactory {
				get {
					return WebAlvetor.ABCpdf14.Internal.ComFactory.Instance;
				} // get 
			} // ComFactory


			/// <summary>
			/// Hands the native rect to library code, which passes ManagedInvoke.Data as its key.
			/// </summary>
			IntPtr WebAlvetor.ABCpdf14.Internal.IXRect.GetInternalData(IntPtr p) {
				// Returns the native pointer only when the caller passes the expected key; any
				// other argument yields IntPtr.Zero, which the static GetInternalData turns into
				// an exception.
				return p == WebAlvetor.ABCpdf14.Internal.ManagedInvoke.Data ? WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.P) : IntPtr.Zero;
			}

			/// <summary>
			/// Extracts the native handle from any IXRect implementation through the keyed
			/// accessor, throws a PDFException if no pointer comes back, and wraps the pointer in a
			/// new NRect.
			/// </summary>
			internal static WebAlvetor.ABCpdf14.Internal.NRect GetInternalData(WebAlvetor.ABCpdf14.Internal.IXRect rect) {
				IntPtr p = rect.GetInternalData(WebAlvetor.ABCpdf14.Internal.ManagedInvoke.Data);
				if (p == IntPtr.Zero) {
					throw PDFException.Create(am.bkj(1512672211));
				} // if
				return new WebAlvetor.ABCpdf14.Internal.NRect(false, p);
			} // GetInternalData

			/// <summary>
			/// COM-facing view of Pin as an int; the casts do no range check, so values outside 0–3
			/// reach the native pin unchanged.
			/// </summary>
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
			int WebAlvetor.ABCpdf14.Internal.IXRect.Pin {
				get {
					return (int)Pin;
				} // get 

				set {
					Pin = (WebAlvetor.ABCpdf14.XRect.Corner)value;
				} // set 

			} // Pin


			/// <summary>
			/// Check validity.
			/// </summary>
			/// <param name="value">The value to check.</param>
			/// <param name="name">The name of the value.</param>
			private static void CheckFinite(double value, string name) {
				// Rejects positive or negative infinity and NaN by throwing a PDFException that
				// wraps a NotFiniteNumberException; the message combines the value with the
				// property name passed in.
				if (double.IsInfinity(value) || double.IsNaN(value)) {
					throw PDFException.Create(value.ToString() + am.bkj(1512996383) + name + am.bkj(1512971238), new NotFiniteNumberException(value));
				} // if
			} // CheckFinite


			/// <summary>
			/// Create an XRect from the coordinates of two diagonally opposite corners.
			/// </summary>
			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Create an XRect from the coordinates of two diagonally opposite corners.")] 
			public static XRect FromSides(double xMin, double yMin, double xMax, double yMax) {
				// The new rect has no synchronizer, so SetSides only updates native memory; the
				// order of the two corners is left to the native SetSides.
				XRect rc = new XRect();
				rc.SetSides(xMin, yMin, xMax, yMax);
				return rc;
			} // FromSides


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Create an XRect from a bottom left corner, a width and a height.")] 
			public static XRect FromLbwh(double left, double bottom, double width, double height) {
				// Uses the default pin set by the native allocation, with the position given as
				// left and bottom.
				XRect rc = new XRect();
				rc.SetRect(left, bottom, width, height);
				return rc;
			} // FromLbwh


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Create an XRect from a top left corner, a width and a height.")] 
			public static XRect FromLtwh(double left, double top, double width, double height) {
				// Pin is set to TopLeft before SetRect so that the y passed in is taken as the top
				// edge; the returned rect keeps Pin TopLeft, which changes how its later Position
				// and Resize calls behave.
				XRect rc = new XRect(){Pin = XRect.Corner.TopLeft};
				rc.SetRect(left, top, width, height);
				return rc;
			} // FromLtwh


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Create the smallest XRect that encloses all the XPoints supplied. If no points or null is supplied then the return value is null.")] 
			public static XRect FromPoints(XPoint[] points) {
				// Null and empty input both give null rather than an empty rect.
				if (points == null || points.Length == 0) {
					return null;
				} // if
				int a;
				// The extreme starting values make the first point replace all four bounds.
				double minX = double.MaxValue;
				double minY = double.MaxValue;
				double maxX = double.MinValue;
				double maxY = double.MinValue;
				// Example: points (3,1) and (1,4) give minX 1, maxX 3, minY 1, maxY 4, so the
				// result has sides (1,1,3,4).
				for (a = 0; a < points.Length; a++) {
					minX = Math.Min(points[a].X, minX);
					maxX = Math.Max(points[a].X, maxX);
					minY = Math.Min(points[a].Y, minY);
					maxY = Math.Max(points[a].Y, maxY);
				} // for
				XRect rc = new XRect();
				rc.SetSides(minX, minY, maxX, maxY);
				return rc;
			} // FromPoints


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Create an XRect from a standard PDF Rectangle ArrayAtom. Such arrays typically contain four numbers - lower left x and y coordinates followed by upper right x and y. However this is a convention and any two diagonally opposite points are acceptable. If the array is null or the entries do not resolve to four NumAtoms then the return value will be null.")] 
			public static XRect FromAtom(WebAlvetor.ABCpdf14.Objects.IndirectObject io, WebAlvetor.ABCpdf14.Atoms.ArrayAtom array) {
				// Any failed check returns null instead of throwing: a null array, a count other
				// than four, or an entry that does not resolve to a NumAtom.
				if (array == null) {
					return null;
				} // if
				if (array.Count != 4) {
					return null;
				} // if
				// Each entry is resolved through io first, so indirect references to numbers are
				// accepted as well as direct numbers.
				WebAlvetor.ABCpdf14.Atoms.NumAtom x1 = (io.Resolve(array[0]) as WebAlvetor.ABCpdf14.Atoms.NumAtom);
				if (x1 == null) {
					return null;
				} // if
				WebAlvetor.ABCpdf14.Atoms.NumAtom y1 = (io.Resolve(array[1]) as WebAlvetor.ABCpdf14.Atoms.NumAtom);
				if (y1 == null) {
					return null;
				} // if
				WebAlvetor.ABCpdf14.Atoms.NumAtom x2 = (io.Resolve(array[2]) as WebAlvetor.ABCpdf14.Atoms.NumAtom);
				if (x2 == null) {
					return null;
				} // if
				WebAlvetor.ABCpdf14.Atoms.NumAtom y2 = (io.Resolve(array[3]) as WebAlvetor.ABCpdf14.Atoms.NumAtom);
				if (y2 == null) {
					return null;
				} // if
				return FromSides(x1.Real, y1.Real, x2.Real, y2.Real);
			} // FromAtom


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Create  an XRect from a list of four doubles. Such arrays typically contain lower left x and y coordinates followed by upper right x and y. However this is a convention and any two diagonally opposite points are acceptable. If the array is null or does not contain four items then the return will be null.")] 
			public static XRect FromNums(System.Collections.Generic.IList<double>list) {
				// Returns null for a null list or a count other than four; otherwise the four
				// values go to FromSides in order as x1, y1, x2, y2.
				if (list == null) {
					return null;
				} // if
				if (list.Count != 4) {
					return null;
				} // if
				return FromSides(list[0], list[1], list[2], list[3]);
			} // FromNums


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Create  an XRect from an array of four doubles. Such arrays typically contain lower left x and y coordinates followed by upper right x and y. However this is a convention and any two diagonally opposite points are acceptable. If the array is null or does not contain four items then the return will be null.")] 
			public static XRect FromNums(double[] array) {
				// Array form with the same rules as the list overload.
				if (array == null) {
					return null;
				} // if
				if (array.Length != 4) {
					return null;
				} // if
				return FromSides(array[0], array[1], array[2], array[3]);
			} // FromNums


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Creates a deep copy of the current XRect.")] 
			public XRect Clone() {
				// Copies the native rect into a new handle that has no owner or synchronizer, so
				// the clone frees its own memory and is its own container; the KeepAlive holds
				// this until the native copy returns.
				return new XRect(WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Clone()), null, null);
			} // Clone


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("XRect destructor.")] 
			~XRect() {
				// Finalizer path: the native rect is still deleted here when there is no owner.
				Dispose(false);
			} // dtor


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Dispose of the XRect.")] 
			public void Dispose() {
				// Frees the native rect now and suppresses the finalizer, so the release does not
				// run a second time later.
				Dispose(true);
				GC.SuppressFinalize(this);
			} // Dispose

			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Dispose of the XRect.")] 
			protected virtual void Dispose(bool disposing) {
				// The handle is deleted only if this object owns it; either way the field is then
				// replaced by a default NRect, so a later call finds the handle already released.
				if (!mRect.IsNull) {
					if (mOwner == null) {
						mRect.Delete();
					} // if
					mRect = new WebAlvetor.ABCpdf14.Internal.NRect();
				} // if
				mOwner = null;
				GC.KeepAlive(this);
			} // Dispose

			internal void SetContext(UnitType units, bool topDown, XRect inContainer, bool updateCoordinates, Doc doc) {
				// Passes the unit name as a string, the container handle or zero, and the document
				// position handle or zero; the container is kept alive because only its raw
				// pointer crosses into native code.
				mRect.SetContext(units.ToString(), topDown, inContainer != null ? inContainer.mRect.P : IntPtr.Zero, updateCoordinates, doc.Pos != null ? doc.Pos.mPoint.P : IntPtr.Zero);
				GC.KeepAlive(inContainer);
				GC.KeepAlive(this);
			} // SetContext


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("A string representation of the rectangle.")] 
			public override string ToString() {
				// Same text as the String property, which is produced natively.
				return String;
			} // ToString

			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
			internal WebAlvetor.ABCpdf14.Internal.DirectRect DirectRect {
				get {
					// A new wrapper over this rect and its native handle is built on each access;
					// SetRect and FitIn go through it.
					return new WebAlvetor.ABCpdf14.Internal.DirectRect(this, mRect);
				} // get
			} // DirectRect



			/// <summary>
			/// A string representation of the rectangle.
			/// </summary>
			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("A string representation of the rectangle.")] 
			public virtual string String {
				get { 
					// Formatting is done by the native rect; the KeepAlive helper holds this until
					// the value is returned.
					return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.String);
				} // get

				set { 
					// The native rect parses the value first, then SyncToDoc pushes the result, so
					// the synchronizer always sees the parsed state.
					mRect.String = value;
					SyncToDoc();
					GC.KeepAlive(this);
				} // set
			} // String

			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("The offset of the top edge from the bottom left.")] 
			public virtual double Top {
				get { 
					return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Top);
				} // get

				set { 
					// Non-finite values throw before the native rect changes, so a failed set
					// leaves both the rect and the document untouched.
					CheckFinite(value, am.bkj(1512996854));
					mRect.Top = value;
					SyncToDoc();
					GC.KeepAlive(this);
				} // set
			} // Top

			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("The offset of the left edge from the bottom left.")] 
			public virtual double Left {
				get { 
					return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Left);
				} // get

				set { 
					CheckFinite(value, am.bkj(1512996812));
					mRect.Left = value;
					SyncToDoc();
					GC.KeepAlive(this);
				} // set
			} // Left

			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("The offset of the bottom edge from the bottom left.")] 
			public virtual double Bottom {
				get { 
					return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Bottom);
				} // get

				set { 
					CheckFinite(value, am.bkj(1512996827));
					mRect.Bottom = value;
					SyncToDoc();
					GC.KeepAlive(this);
				} // set
			} // Bottom

			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("The offset of the right edge from the bottom left.")] 
			public virtual double Right {
				get { 
					return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Right);
				} // get

				set { 
					CheckFinite(value, am.bkj(1512996820));
					mRect.Right = value;
					SyncToDoc();
					GC.KeepAlive(this);
				} // set
			} // Right

			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
			internal virtual double MinX {
				get { 
					// MinX, MaxX, MinY and MaxY normalise the edges, so they hold even when Left
					// exceeds Right or Bottom exceeds Top; the overlap, union and epsilon tests
					// are built on them.
					return Math.Min(Left, Right);
				} // get

			} // MinX

			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
			internal virtual double MaxX {
				get { 
					return Math.Max(Left, Right);
				} // get

			} // MaxX

			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
			internal virtual double MinY {
				get { 
					return Math.Min(Top, Bottom);
				} // get

			} // MinY

			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
			internal virtual double MaxY {
				get { 
					return Math.Max(Top, Bottom);
				} // get

			} // MaxY

			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("The width of the rectangle.")] 
			public virtual double Width {
				get { 
					return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Width);
				} // get

				set { 
					mRect.Width = value;
					SyncToDoc();
					GC.KeepAlive(this);
				} // set
			} // Width

			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("The height of the rectangle.")] 
			public virtual double Height {
				get { 
					return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Height);
				} // get

				set { 
					mRect.Height = value;
					SyncToDoc();
					GC.KeepAlive(this);
				} // set
			} // Height

			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Translate the rectangle up and right.")] 
			public virtual void Move(double x, double y) {
				// The offset is added to the position natively and the moved rect is then synced.
				mRect.Move(x, y);
				SyncToDoc();
				GC.KeepAlive(this);
			} // Move

			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Scale the rectangle preserving position.")] 
			public virtual void Magnify(double x, double y) {
				mRect.Magnify(x, y);
				SyncToDoc();
				GC.KeepAlive(this);
			} // Magnify

			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Move the rectangle preserving width and height.")] 
			public virtual void Position(double x, double y) {
				mRect.Position(x, y);
				SyncToDoc();
				GC.KeepAlive(this);
			} // Position

			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Move the specified corner of the rectangle to a position, preserving width and height.")] 
			public virtual void Position(double x, double y, WebAlvetor.ABCpdf14.XRect.Corner pin) {
				// The requested pin is applied only for this call and the old pin is restored
				// afterwards; because the Pin setter does not sync, the document is updated once,
				// after the move.
				WebAlvetor.ABCpdf14.XRect.Corner oldPin = Pin;
				if (pin != oldPin) {
					Pin = pin;
				} // if
				mRect.Position(x, y);
				if (pin != oldPin) {
					Pin = oldPin;
				} // if
				SyncToDoc();
				GC.KeepAlive(this);
			} // Position

			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Inset the rectangle horizontally and vertically.")] 
			public virtual void Inset(double x, double y) {
				mRect.Inset(x, y);
				SyncToDoc();
				GC.KeepAlive(this);
			} // Inset

			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Get the four corners of the rectangle from the bottom left going clockwise.")] 
			public virtual XPoint[] GetCorners() {
				// Each edge is read once, and the corners run bottom-left, top-left, top-right,
				// bottom-right.
				double left = Left;
				double bottom = Bottom;
				double right = Right;
				double top = Top;
				return new XPoint[]{new XPoint(left, bottom), new XPoint(left, top), new XPoint(right, top), new XPoint(right, bottom)};
			} // GetCorners

			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("The rectangle as a System.Drawing Rectangle.")] 
			public virtual System.Drawing.Rectangle Rectangle	{
				get {
					// Builds a System.Drawing rectangle whose Y counts down from the container
					// top. Convert.ToInt32 rounds halves to even, so 2.5 becomes 2 and 3.5 becomes
					// 4.
					WebAlvetor.ABCpdf14.Internal.XRectContext context = mRect.GetContext();
					int h;
					int t;
					int l = Convert.ToInt32(Left);
					t = Convert.ToInt32(Top);
					int w = Convert.ToInt32(Width);
					h = Convert.ToInt32(Height);
					bool flipY = true;
					Convert.ToInt32(context.ContainerRight);
					// With no container the rect's own height stands in for the container top.
					int containerTop = (mContainer != null ? Convert.ToInt32(context.ContainerTop) : h);
					// Example: container top 792, top 700, height 100 give Y = 92 and Height =
					// 100.
					return new System.Drawing.Rectangle(l, flipY ? containerTop - t : t, w, h);
				} // get

				set {
					// Reverses the getter's flip: a System.Drawing Bottom is Y plus Height, so it
					// maps to the lower PDF y.
					WebAlvetor.ABCpdf14.Internal.XRectContext context = mRect.GetContext();
					bool flipY = true;
					bool keepX = true;
					// Example: container top 792 with Y 92 and Height 100 gives y1 = 792 − 192 =
					// 600 and y2 = 792 − 92 = 700, the same rect the getter produced.
					SetSides(keepX ? value.Left : context.ContainerRight - value.Left, flipY ? context.ContainerTop - value.Bottom : value.Bottom, keepX ? value.Right : context.ContainerRight - value.Right, flipY ? context.ContainerTop - value.Top : value.Top);
					SyncToDoc();
				} // set
			} // Rectangle

			public static implicit operator XRect(System.Drawing.Rectangle source) {
				// Builds a new, unsynchronized XRect and assigns the rectangle through the
				// Rectangle setter, so the same Y flip applies.
				return new XRect(){Rectangle = source};
			} // operator

			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("The corner of the rectangle to pin.")] 
			public virtual WebAlvetor.ABCpdf14.XRect.Corner Pin {
				get { 
					return (WebAlvetor.ABCpdf14.XRect.Corner)WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Pin);
				} // get

				set { 
					// Changing the pin moves no edge, so no document sync happens here.
					mRect.Pin = (int)value;
					GC.KeepAlive(this);
				} // set
			} // Pin

			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Resize the rectangle preserving position.")] 
			public virtual void Resize(double w, double h) {
				mRect.Resize(w, h);
				SyncToDoc();
				GC.KeepAlive(this);
			} // Resize

			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Resize the rectangle preserving the position of the specified corner.")] 
			public virtual void Resize(double w, double h, WebAlvetor.ABCpdf14.XRect.Corner pin) {
				// Same temporary-pin pattern as Position: the corner given is held fixed during
				// the resize, and the previous pin is restored before the single sync.
				WebAlvetor.ABCpdf14.XRect.Corner oldPin = Pin;
				if (pin != oldPin) {
					Pin = pin;
				} // if
				mRect.Resize(w, h);
				if (pin != oldPin) {
					Pin = oldPin;
				} // if
				SyncToDoc();
				GC.KeepAlive(this);
			} // Resize

			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Set the position and size of the rectangle.")] 
			public virtual void SetRect(double x, double y, double w, double h) {
				// Position and size are set in one native call, with the position read against the
				// current pin.
				mRect.ResizeAndPosition(x, y, w, h);
				SyncToDoc();
				GC.KeepAlive(this);
			} // SetRect


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Set the position and size of the rectangle.")] 
			public virtual void SetRect(XRect rect) {
				// Copies the other rect's geometry through the DirectRect wrappers and then syncs
				// only this rect.
				DirectRect.SetRect(rect.DirectRect);
				SyncToDoc();
			} // SetRect

			internal void SetRect(WebAlvetor.ABCpdf14.Internal.DirectRect rect) {
				DirectRect.SetRect(rect);
				SyncToDoc();
			} // SetRect


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Set the sides of the rectangle.")] 
			public virtual void SetSides(double x1, double y1, double x2, double y2) {
				// Takes any two opposite corners; the native rect derives the edges from them.
				mRect.SetSides(x1, y1, x2, y2);
				SyncToDoc();
				GC.KeepAlive(this);
			} // SetSides


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Intersect this rectangle with another rectangle.")] 
			public virtual void Intersect(XRect rect) {
				// A null argument leaves this rect unchanged; otherwise the native call writes the
				// intersection into this rect's own handle.
				if (rect == null) {
					return;
				} // if
				WebAlvetor.ABCpdf14.Internal.NRect.Intersect(mRect, rect.mRect);
				SyncToDoc();
				GC.KeepAlive(this);
				GC.KeepAlive(rect);
			} // Intersect


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Determine if this rectangle intersects with another.")] 
			public bool IntersectsWith(XRect rect) {
				if (rect == null) {
					return false;
				} // if
				// The comparisons are strict, so rects that only share an edge still count as
				// intersecting.
				return !(MinX > rect.MaxX || MaxX < rect.MinX || MaxY < rect.MinY || MinY > rect.MaxY);
			} // IntersectsWith


			internal bool IntersectsWith(XRect rect, double epsilon) {
				if (rect == null) {
					return false;
				} // if
				// Requires an overlap larger than epsilon. Example: spans 0–10 and 10–20 with
				// epsilon 0.01 give 10 < 10.01, so the result is false, while the overload without
				// epsilon returns true for the same pair.
				return !(MinX + epsilon > rect.MaxX || MaxX < rect.MinX + epsilon || MaxY < rect.MinY + epsilon || MinY + epsilon > rect.MaxY);
			} // IntersectsWith


			internal bool IntersectsWith(XPoint start, XPoint end) {
				// Uses the library-wide epsilon as the tolerance.
				return IntersectsWith(start, end, WebAlvetor.ABCpdf14.PDFLimits.Epsilon);
			} // IntersectsWith


			internal bool IntersectsWith(XPoint start, XPoint end, double epsilon) {
				if (start == null || end == null) {
					return false;
				} // if
				// Tests the segment against each of the four edges in turn; a segment lying wholly
				// inside the rect without reaching an edge produces no crossing and so returns
				// false.
				double left = Left;
				double top = Top;
				double bottom = Bottom;
				double right = Right;
				double ix;
				double iy;
				// The || chain stops at the first edge that is crossed; the ix and iy outputs are
				// not used.
				if (FindIntersection(left, top, right, top, start.X, start.Y, end.X, end.Y, epsilon, out ix, out iy) || FindIntersection(right, top, right, bottom, start.X, start.Y, end.X, end.Y, epsilon, out ix, out iy) || FindIntersection(right, bottom, left, bottom, start.X, start.Y, end.X, end.Y, epsilon, out ix, out iy) || FindIntersection(left, bottom, left, top, start.X, start.Y, end.X, end.Y, epsilon, out ix, out iy)) {
					return true;
				} // if
				return false;
			} // IntersectsWith


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles. Rectangles with no area are ignored.")] 
			public virtual void Union(XRect rect) {
				// The one-argument form skips rects with no area.
				Union(rect, true);
			} // Union


			internal static bool IsPerfectUnion(XRect rc1, XRect rc2, double epsilon) {
				// True when the union of the two rects is itself exactly covered by them: one
				// contains the other, or they overlap and share both x extents or both y extents.
				if (rc1.Contains(rc2, epsilon) || rc2.Contains(rc1, epsilon)) {
					return true;
				} // if
				if (!rc1.IntersectsWith(rc2, epsilon)) {
					return false;
				} // if
				// Example: (0,0)-(10,5) and (0,3)-(10,8) share MinX and MaxX and overlap, so their
				// union (0,0)-(10,8) has no uncovered area.
				bool sameMinX = (Math.Abs(rc1.MinX - rc2.MinX) < epsilon);
				bool sameMaxX = (Math.Abs(rc1.MaxX - rc2.MaxX) < epsilon);
				bool sameMaxY = (Math.Abs(rc1.MaxY - rc2.MaxY) < epsilon);
				bool sameMinY = (Math.Abs(rc1.MinY - rc2.MinY) < epsilon);
				return (sameMinX && sameMaxX) || (sameMaxY && sameMinY);
			} // IsPerfectUnion


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles.")] 
			public virtual void Union(XRect rect, bool ignoreNoArea) {
				if (rect != null) {
					// With ignoreNoArea set, a degenerate argument changes nothing, and a
					// degenerate this simply takes the argument's geometry instead of stretching
					// to include its own zero-size position.
					if (ignoreNoArea) {
						if (!rect.HasArea) {
							return;
						} // if
						if (!HasArea) {
							SetRect(rect);
							return;
						} // if
					} // if
					// Bounding box of the two normalised extents. Example: (0,0)-(2,2) with
					// (1,1)-(5,3) gives left 0, bottom 0, right 5, top 3.
					double top = Math.Max(MaxY, rect.MaxY);
					double bottom = Math.Min(MinY, rect.MinY);
					double left = Math.Min(MinX, rect.MinX);
					double right = Math.Max(MaxX, rect.MaxX);
					SetSides(left, bottom, right, top);
					SyncToDoc();
				} // if
				GC.KeepAlive(this);
				GC.KeepAlive(rect);
			} // Union


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Determine if the rectangle encloses any area.")] 
			public virtual bool HasArea	{
				get {
					// The absolute values mean a rect with negative width or height still counts
					// as having area as long as neither dimension is effectively zero at float
					// precision.
					return Math.Abs(Width) > float.Epsilon && Math.Abs(Height) > float.Epsilon;
				} // get
			} // HasArea


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Determine if the rectangle contains a point.")] 
			public bool Contains(XPoint point) {
				// A null point is outside by definition.
				if (point == null) {
					return false;
				} // if
				return Contains(point.X, point.Y);
			} // Contains


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Determine if the rectangle contains a point.")] 
			public bool Contains(System.Drawing.PointF point) {
				return Contains(point.X, point.Y);
			} // Contains


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Determine if the rectangle contains a point.")] 
			public bool Contains(System.Drawing.Point point) {
				return Contains((double)point.X, (double)point.Y);
			} // Contains


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Determine if the rectangle contains a point.")] 
			public bool Contains(float x, float y) {
				return Contains((double)x, (double)y);
			} // Contains


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Determine if the rectangle contains a point.")] 
			public bool Contains(double x, double y) {
				// Compares against the edges as stored, boundaries included, so it depends on Left
				// not exceeding Right and Bottom not exceeding Top, whereas the rect overloads use
				// the normalised extents.
				return (x >= Left && x <= Right && y >= Bottom && y <= Top);
			} // Contains


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Determine if this rectangle fully contains another rectangle.")] 
			public bool Contains(XRect rect) {
				if (rect == null) {
					return false;
				} // if
				// Shared boundaries count as contained, so every rect contains itself.
				return (rect.MinX >= MinX && rect.MaxX <= MaxX && rect.MinY >= MinY && rect.MaxY <= MaxY);
			} // Contains


			internal bool Contains(XRect rect, double epsilon) {
				if (rect == null) {
					return false;
				} // if
				// Epsilon widens this rect on every side, so the other rect may stick out by up to
				// epsilon and still count as contained.
				return rect.MinX + epsilon >= MinX && rect.MaxX <= MaxX + epsilon && rect.MinY + epsilon >= MinY && rect.MaxY <= MaxY + epsilon;
			} // Contains


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Test whether the two rects are the same.")] 
			public bool Equals(XRect other) {
				// Exact value comparison done natively; null gives false.
				bool result = (other != null && mRect.ValueEquals(other.mRect));
				GC.KeepAlive(this);
				GC.KeepAlive(other);
				return result;
			} // Equals


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Test whether the two rects are the same.")] 
			public override bool Equals(object obj) {
				// Any object that is not an XRect, including null, compares unequal.
				return Equals(obj as XRect);
			} // Equals


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Determines if two rects are effectively the same.")] 
			public virtual bool Equals(XRect other, double epsilon) {
				// Unlike Equals(XRect), a null argument throws here. Each normalised extent must
				// match within epsilon inclusive, so rects stored with opposite corner orders can
				// still be equal.
				if (other == null) {
					throw new ArgumentNullException(am.bkj(1512672156));
				} // if
				return ((Math.Abs(MinX - other.MinX) <= epsilon) && (Math.Abs(MaxX - other.MaxX) <= epsilon) && (Math.Abs(MinY - other.MinY) <= epsilon) && (Math.Abs(MaxY - other.MaxY) <= epsilon));
			} // Equals

			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("A hash code for the XRect.")] 
			public override int GetHashCode() {
				// The hash is computed natively from the rect's values.
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.GetValueHash());
			} // GetHashCode

			public int CompareTo(XRect other) {
				// A null argument sorts before any rect; otherwise ordering is decided natively.
				int result = (other == null) ? 1 : mRect.Compare(other.mRect);
				GC.KeepAlive(this);
				GC.KeepAlive(other);
				return result;
			}

			internal XRect UpdateXRectFromDoc() {
				// Pulls the document's current value into this rect when a synchronizer exists and
				// returns its result; without one it returns null and does nothing.
				if (mSync == null) {
					return null;
				} // if
				return mSync.UpdateXRectFromDoc(this);
			} // UpdateXRectFromDoc

			private XRect SyncToDoc() {
				// Called after each mutation; it returns null without a synchronizer, so public
				// rects stay detached from any document.
				if (mSync == null) {
					return null;
				} // if
				return mSync.UpdateDocFromXRect(this);
			} // SyncToDoc


			/// <summary>
			/// Copies rect into this rect and then forwards this rect to the synchronizer.
			/// </summary>
			internal XRect UpdateDocFromXRect(XRect rect) {
				// Copies the argument's geometry first (a null argument skips the copy), so the
				// synchronizer then receives this rect in its updated state.
				if (rect != null) {
					DirectRect.SetRect(rect.DirectRect);
				} // if
				if (mSync == null) {
					return null;
				} // if
				return mSync.UpdateDocFromXRect(this);
			} // UpdateDocFromXRect


			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Fit the rectangle as content inside another rectangle.")] 
			public virtual void FitIn(XRect rect, WebAlvetor.ABCpdf14.ContentAlign align, WebAlvetor.ABCpdf14.ContentScaleMode scaleMode) {
				// The alignment and scale mode are applied through the DirectRect wrappers, and
				// the fitted result is then synced.
				DirectRect.FitIn(rect.DirectRect, align, scaleMode);
				SyncToDoc();
			} // FitIn


			internal static bool IsRectEnclosed(XRect rect, XPoint[] points, double precision) {
				int a;
				// Corners are captured before Inset, which shrinks the caller's rect in place; the
				// edge tests use the original outline while the point test uses the shrunken one.
				XPoint[] corners = rect.GetCorners();
				rect.Inset(precision, precision);
				XPoint cross;
				// Any polygon vertex inside the inset rect gives false at once.
				for (int p = 0; p < points.Length; p++) {
					if (rect.Contains(points[p])) {
						return false;
					} // if
				} // for
				// Each polygon edge runs from the previous point to the current one, wrapping from
				// the last point to the first, and is tested against every rect edge built the
				// same way from the corners.
				for (a = 0; a < points.Length; a++) {
					int c;
					XPoint s0 = (a == 0 ? points[points.Length - 1] : points[a - 1]);
					XPoint e0 = points[a];
					for (c = 0; c < corners.Length; c++) {
						XPoint s1 = (c == 0 ? corners[corners.Length - 1] : corners[c - 1]);
						XPoint e1 = corners[c];
						cross = FindIntersection(s0, e0, s1, e1, precision);
						if (cross != null) {
							// A crossing is tolerated only when it lies within precision of an
							// endpoint of either segment, so touching at vertices or corners does
							// not count as a crossing.
							if (!cross.Equals(s0, precision)) {
								if (!cross.Equals(e0, precision)) {
									if (!cross.Equals(s1, precision)) {
										if (!cross.Equals(e1, precision)) {
											return false;
										} // if
									} // if
								} // if
							} // if
						} // if
					} // for
				} // for
				// An empty points array skips both loops and reaches here, giving true.
				return true;
			} // IsRectEnclosed


			internal static XPoint FindIntersection(XPoint s0, XPoint e0, XPoint s1, XPoint e1, double precision) {
				double ix;
				double iy;
				// Object form of the numeric test; it returns null when there is no crossing
				// within precision.
				if (!FindIntersection(s0.X, s0.Y, e0.X, e0.Y, s1.X, s1.Y, e1.X, e1.Y, precision, out ix, out iy)) {
					return null;
				} // if
				return new XPoint(ix, iy);
			} // FindIntersection


			internal static bool FindIntersection(double s0x, double s0y, double e0x, double e0y, double s1x, double s1y, double e1x, double e1y, double precision, out double ix, out double iy) {
				double d0;
				double d1;
				double t;
				// The outputs are zeroed first so that every early false return leaves them
				// defined.
				ix = iy = 0.0;
				// Each segment becomes a line a·x + b·y = c. For s0 to e0 the coefficients are a =
				// e0y − s0y and b = s0x − e0x, and both endpoints satisfy the equation.
				double dy0 = s0x - e0x;
				double dx0 = e0y - s0y;
				double c0 = dx0 * s0x + dy0 * s0y;
				d0 = s1x - e1x;
				d1 = e1y - s1y;
				double c1 = d1 * s1x + d0 * s1y;
				// t is the determinant of the two lines. A magnitude below precision treats them
				// as parallel, so collinear overlapping segments also return false.
				t = dx0 * d0 - d1 * dy0;
				if (Math.Abs(t) < precision) {
					return false;
				} // if
				// Cramer's rule. Example: (0,0)-(2,2) against (0,2)-(2,0) gives c0 = 0, c1 = −4
				// and t = −8, so ix = −8/−8 = 1 and iy = 1.
				ix = (d0 * c0 - dy0 * c1) / t;
				// The crossing must lie inside the overlap of both segments' bounding boxes,
				// widened by precision, or the two lines meet beyond one segment's end.
				double left0 = Math.Max(Math.Min(s0x, e0x), Math.Min(s1x, e1x));
				double right0 = Math.Min(Math.Max(s0x, e0x), Math.Max(s1x, e1x));
				double bottom0 = Math.Max(Math.Min(s0y, e0y), Math.Min(s1y, e1y));
				double top0 = Math.Min(Math.Max(s0y, e0y), Math.Max(s1y, e1y));
				if (ix + precision < left0) {
					return false;
				} // if
				if (ix - precision > right0) {
					return false;
				} // if
				iy = (dx0 * c1 - d1 * c0) / t;
				if (iy + precision < bottom0) {
					return false;
				} // if
				if (iy - precision > top0) {
					return false;
				} // if
				return true;
			} // FindIntersection


			/// <summary>
			/// Corner Enumeration.
			/// </summary>
			[System.ComponentModel.Category("Settings")] 
			[System.ComponentModel.Description("Corner Enumeration.")] 
			public enum Corner {
				/// <summary>
				/// Bottom Left Corner.
				/// </summary>
				[System.ComponentModel.Category("Settings")] 
				[System.ComponentModel.Description("Bottom Left Corner.")] 
				BottomLeft = 0,
				/// <summary>
				/// Top Left Corner.
				/// </summary>
				[System.ComponentModel.Category("Settings")] 
				[System.ComponentModel.Description("Top Left Corner.")] 
				TopLeft = 1,
				/// <summary>
				/// Bottom Right Corner.
				/// </summary>
				[System.ComponentModel.Category("Settings")] 
				[System.ComponentModel.Description("Bottom Right Corner.")] 
				BottomRight = 2,
				/// <summary>
				/// Top Right Corner.
				/// </summary>
				[System.ComponentModel.Category("Settings")] 
				[System.ComponentModel.Description("Top Right Corner.")] 
				TopRight = 3
			} // Corner
		} // XRect
} // WebAlvetor.ABCpdf14
