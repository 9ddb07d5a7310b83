using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf3 {
	/// <summary>
	/// Represents an ABCpdf document.
	/// </summary>
	[Category("Component"),Description("An object encapsulating a PDF document.")]
	[Obsolete("Don't use ABCpdf3 namespace - use ABCpdf11 instead.")]
	public class Doc {
		/// <summary>
		/// The native document handle; this wrapper owns it and releases it in the finalizer, so
		/// nothing else may delete it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NDoc mDoc;

		/// <summary>
		/// Constructs a Doc object.
		/// </summary>
		[Category("Settings"),Description("Document constructor.")]
		[Obsolete("Don't use ABCpdf3 namespace - use ABCpdf11 instead.")]
		public Doc() {
			// Allocation must come before the initial info call, which writes into the new handle
			// and its text style.
			this.mDoc = NDoc.New();
			XUtils.SetV9InitialInfo(this.mDoc,this.mDoc.TextStyle);
			// Keeps the wrapper reachable until the handle is fully set up, so the finalizer
			// cannot delete it mid-construction.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Doc destructor.
		/// </summary>
		[Category("Settings"),Description("Doc destructor.")]
		~Doc() {
			// The handle is only deleted when it is not null, and then reset so a second pass
			// never deletes it twice.
			if (!this.mDoc.IsNull) {
				this.mDoc.Delete();
				this.mDoc=default(NDoc);
			}
			// Keeps the object alive to the end of the finalizer body while the native handle is
			// in use.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Gets or sets the current page.
		/// </summary>
		[Category("Settings"),Description("The ID of the current page.")]
		public virtual int Page {
			// Each member reads or writes the native handle and then keeps this wrapper alive, so
			// the finalizer cannot free the handle while the native call runs.
			get { return XUtils.KeepAlive(this,this.mDoc.Page); }
			set { this.mDoc.Page=value; GC.KeepAlive(this);}
		}

		/// <summary>
		/// Gets or sets the current font.
		/// </summary>
		[Category("Settings"),Description("The ID of the current font.")]
		public virtual int Font {
			get { return XUtils.KeepAlive(this,this.mDoc.Font); }
			set { this.mDoc.Font=value; GC.KeepAlive(this);}
		}

		/// <summary>
		/// Gets or sets the current font size.
		/// </summary>
		[Category("Settings"),Description("The current text size (points).")]
		public virtual int FontSize {
			get { return XUtils.KeepAlive(this,this.mDoc.FontSize); }
			set { this.mDoc.FontSize=value; GC.KeepAlive(this);}
		}

		/// <summary>
		/// Gets or sets the current line width.
		/// </summary>
		[Category("Settings"),Description("The current line width (points).")]
		public virtual double Width {
			get { return XUtils.KeepAlive(this,this.mDoc.Width); }
			set { this.mDoc.Width=value; GC.KeepAlive(this);}
		}

		/// <summary>
		/// Gets or sets the current horizontal positioning factor (this feature is deprecated).
		/// </summary>
		[Category("Settings"),Description("The horizontal positioning factor (0 to 1).")]
		public virtual double HPos {
			get { return XUtils.KeepAlive(this,this.mDoc.HPos); }
			set { this.mDoc.HPos=value; GC.KeepAlive(this);}
		}

		/// <summary>
		/// Gets or sets the current vertical positioning factor (this feature is deprecated).
		/// </summary>
		[Category("Settings"),Description("The vertical positioning factor (0 to 1).")]
		public virtual double VPos {
			get { return XUtils.KeepAlive(this,this.mDoc.VPos); }
			set { this.mDoc.VPos=value; GC.KeepAlive(this);}
		}

		/// <summary>
		/// Gets the current drawing color.
		/// </summary>
		[Category("Settings"),Description("The current drawing color.")]
		public virtual XColor Color {
			// The color is built with a null owner, so its own finalizer will delete this native
			// color handle.
			get { return new XColor(XUtils.KeepAlive(this,this.mDoc.Color),null); }
		}

		/// <summary>
		/// Gets the current drawing position.
		/// </summary>
		[Category("Settings"),Description("The current drawing position.")]
		public virtual XPoint Pos {
			// The page height from the media box is passed so the point can map between native and
			// wrapper coordinates; it is truncated to an int, so a 792.5 point page gives 792.
			get { return new XPoint(XUtils.KeepAlive(this,this.mDoc.Pos),(int)this.MediaBox.Height,null); }
		}

		/// <summary>
		/// Gets the current drawing rectangle.
		/// </summary>
		[Category("Settings"),Description("The current drawing rectangle.")]
		public virtual XRect Rect {
			// Like Pos, this rectangle is given the truncated media box height for coordinate
			// mapping.
			get { return new XRect(XUtils.KeepAlive(this,this.mDoc.Rect),(int)this.MediaBox.Height,null); }
		}

		/// <summary>
		/// Gets the page size in points.
		/// </summary>
		[Category("Settings"),Description("The page size.")]
		public virtual XRect MediaBox {
			get { return new XRect(XUtils.KeepAlive(this,this.mDoc.MediaBox),null); }
		}

		/// <summary>
		/// Gets the current text style.
		/// </summary>
		[Category("Settings"),Description("The current text style.")]
		public virtual XTextStyle TextStyle {
			// Passes this document as owner, so the text style never frees a handle that belongs
			// to the document.
			get { return new XTextStyle(XUtils.KeepAlive(this,this.mDoc.TextStyle),this); }
		}

		/// <summary>
		/// Gets the current default transformation.
		/// </summary>
		[Category("Settings"),Description("The current default transformation.")]
		public virtual XTransform Transform {
			get { return new XTransform(XUtils.KeepAlive(this,this.mDoc.Transform),null); }
		}

		/// <summary>
		/// Gets the current encryption settings.
		/// </summary>
		[Category("Settings"),Description("The current encryption settings.")]
		public virtual XEncryption Encryption {
			// Owned by this document, like TextStyle, so the settings object never frees the
			// native handle.
			get { return new XEncryption(XUtils.KeepAlive(this,this.mDoc.Encryption),this); }
		}

		/// <summary>
		/// Gets the current license details.
		/// </summary>
		[Category("Settings"),Description("The current license details.")]
		public virtual string License {
			get { return XUtils.KeepAlive(this,this.mDoc.License); }
		}

		/// <summary>
		/// Gets the ID of the root catalog.
		/// </summary>
		[Category("Settings"),Description("The ID of the root catalog.")]
		public virtual int Root {
			get { return XUtils.KeepAlive(this,this.mDoc.Root); }
		}

		/// <summary>
		/// Gets or sets the current content insertion layer in the current page.
		/// </summary>
		[Category("Settings"),Description("The content insertion position (one is top).")]
		public virtual int Layer {
			get { return XUtils.KeepAlive(this,this.mDoc.Layer); }
			set { this.mDoc.Layer=value; GC.KeepAlive(this);}
		}

		/// <summary>
		/// Gets the number of layers in the current page.
		/// </summary>
		[Category("Settings"),Description("The number of layers in the current page.")]
		public virtual int LayerCount {
			get { return XUtils.KeepAlive(this,this.mDoc.LayerCount); }
		}

		/// <summary>
		/// Adds a new page at the end of a document.
		/// </summary>
		[Category("Operation"),Description("Add a page - return the page ID.")]
		public virtual int AddPage() {
			// Minus one asks the native layer to append the page at the end of the document.
			return XUtils.KeepAlive(this,this.mDoc.AddPage(-1));
		}

		/// <summary>
		/// Inserts a new page at a desired position.
		/// </summary>
		[Category("Operation"),Description("Add a page at a specified location - return the page ID.")]
		public virtual int AddPage(int page) {
			return XUtils.KeepAlive(this,this.mDoc.AddPage(page));
		}

		/// <summary>
		/// Adds a font to the document and reassigns the current font.
		/// </summary>
		[Category("Operation"),Description("Add a font resource - return the font ID.")]
		public virtual int AddFont(string font) {
			// An empty language and horizontal layout are the defaults used by the shorter
			// overloads.
			return XUtils.KeepAlive(this,this.mDoc.AddFont(font,"",false));
		}

		/// <summary>
		/// Adds a font to the document and reassigns the current font ID.
		/// </summary>
		[Category("Operation"),Description("Add a font resource - return the font ID.")]
		public virtual int AddFont(string font,string language) {
			return XUtils.KeepAlive(this,this.mDoc.AddFont(font,language,false));
		}

		/// <summary>
		/// Adds a font to the document and reassigns the current font ID.
		/// </summary>
		[Category("Operation"),Description("Add a font resource - return the font ID.")]
		public virtual int AddFont(string font,string language, bool vertical) {
			return XUtils.KeepAlive(this,this.mDoc.AddFont(font,language,vertical));
		}

		/// <summary>
		///  Adds a block of text.
		/// </summary>
		[Category("Operation"),Description("Add a block of text - return the text ID.")]
		public virtual int AddText(string text) {
			return XUtils.KeepAlive(this,this.mDoc.AddText(text));
		}

		/// <summary>
		/// Adds a block of HTML styled text.
		/// </summary>
		[Category("Operation"),Description("Add a block of HTML styled text - return the text ID.")]
		public virtual int AddHtml(string text) {
			// Minus one starts a new styled text chain rather than continuing an existing one.
			return XUtils.KeepAlive(this,this.mDoc.AddTextStyled(text,-1));
		}

		/// <summary>
		/// Continues styling a block of text, re-using an ID.
		/// </summary>
		[Category("Operation"),Description("Chain a block of HTML styled text - return the text ID.")]
		public virtual int AddHtml(string dummy,int id) {
			// The text argument is ignored; null text with an existing ID continues flowing that
			// chain into the current rectangle.
			return XUtils.KeepAlive(this,this.mDoc.AddTextStyled(null,id));
		}

		/// <summary>
		/// Draws a line
		/// </summary>
		[Category("Operation"),Description("Add a line - return the line ID.")]
		public virtual int AddLine(double x1,double y1,double x2,double y2) {
			return XUtils.KeepAlive(this,this.mDoc.AddLine(x1,y1,x2,y2));
		}

		/// <summary>
		/// Adds an image to the document.
		/// </summary>
		[Category("Operation"),Description("Add an image - return the image ID.")]
		public virtual int AddImage(XImage image) {
			string discard;
			// All flags are off and no mask image is given; the problem text is discarded, so a
			// failure here shows only in the returned ID.
			int theID=ObjectUtils.AddImage(this.mDoc,image.mImage,false,false,false,default(NImage?),false,out discard);
			GC.KeepAlive(this);
			// The image must stay alive until its native handle has been used by the add call.
			GC.KeepAlive(image);
			return theID;
		}

		/// <summary>
		/// Adds an image specified by ID.
		/// </summary>
		[Category("Operation"),Description("Add an image - return the image ID.")]
		public virtual int AddImage(int id) {
			return XUtils.KeepAlive(this,this.mDoc.AddImageID(id));
		}

		/// <summary>
		/// Adds an image from a buffer of image data.
		/// </summary>
		[Category("Operation"),Description("Add an image - return the image ID.")]
		public virtual int AddImage(byte[] data) { return this.AddImage(data,1); }

		/// <summary>
		/// Adds an image from a buffer of image data.
		/// </summary>
		[Category("Operation"),Description("Add an image - return the image ID.")]
		public virtual int AddImage(byte[] data,int frame) {
			string problem;
			// The whole buffer is passed, so an empty array gives a length of zero and a null
			// array throws before the native call.
			int theID=this.mDoc.AddImageData(data,data.Length,frame,out problem);
			GC.KeepAlive(this);
			// A reported problem takes priority over a zero ID; zero with no problem still counts
			// as failure.
			if (problem!=null) throw PDFException.Create(problem);
			if (theID==0) throw PDFException.Create("Unable to add image.");
			return theID;
		}

		/// <summary>
		/// Adds an image to the current document using an image file on disk.
		/// </summary>
		[Category("Operation"),Description("Add an image - return the image ID.")]
		public virtual int AddImage(string path) { return this.AddImage(path,0); }

		/// <summary>
		/// Adds an image to the current document using an image file on disk.
		/// </summary>
		[Category("Operation"),Description("Add an image - return the image ID.")]
		public virtual int AddImage(string path,int frame) {
			string problem;
			// Frame zero is the default for file paths, whereas the byte buffer overload defaults
			// to frame one.
			int theID=this.mDoc.AddImagePath(path,frame,out problem);
			GC.KeepAlive(this);
			if (problem!=null) throw PDFException.Create(problem);
			if (theID==0) throw PDFException.Create("Unable to add image.");
			return theID;
		}

		/// <summary>
		/// Adds an image to the document.
		/// </summary>
		[Category("Operation"),Description("Add an image - return the image ID.")]
		public virtual int AddImage(Bitmap bitmap) { return this.AddImage(ImageUtils.GetRGBData(bitmap)); }

		/// <summary>
		/// Add a page from another document as an image.
		/// </summary>
		[Category("Operation"),Description("Add an image - return the image ID.")]
		public virtual int AddImage(Doc doc,int page,XRect rect) {
			// A null rectangle is replaced by an empty native rectangle.
			int theID=this.mDoc.AddImageDoc(doc.mDoc,page,rect==null ? new NRect() : rect.mRect);
			GC.KeepAlive(this);
			GC.KeepAlive(doc);
			GC.KeepAlive(rect);
			return theID;
		}

		/// <summary>
		/// Add a page from another document as an image.
		/// </summary>
		[Category("Operation"),Description("Add an image - return the image ID.")]
		public virtual int AddImage(Doc doc,int page) {
			int theID=this.mDoc.AddImageDoc(doc.mDoc,page,new NRect());
			GC.KeepAlive(this);
			GC.KeepAlive(doc);
			return theID;
		}

		/// <summary>
		/// Gets information about an object.
		/// </summary>
		[Category("Operation"),Description("Get a particular type of information about an object.")]
		public virtual string GetInfo(int id,string type) {
			return XUtils.KeepAlive(this,this.mDoc.GetInfo(id,type,null));
		}

		/// <summary>
		/// Gets numeric information about an object.
		/// </summary>
		[Category("Operation"),Description("Get numeric information about an object.")]
		public virtual int GetInfoInt(int id,string type) {
			return XUtils.KeepAlive(this,this.mDoc.GetInfoInt(id,type,null));
		}

		/// <summary>
		/// Adds a rectangular frame.
		/// </summary>
		[Category("Operation"),Description("Add a framed rectangle - return the line ID.")]
		public virtual int FrameRect() {
			// Zero radii give square corners; the false flag matches the other frame calls.
			return XUtils.KeepAlive(this,this.mDoc.FrameRect(0.0,0.0,false));
		}

		/// <summary>
		/// Adds a rounded rectangular frame.
		/// </summary>
		[Category("Operation"),Description("Add a framed rounded rectangle - return the line ID.")]
		public virtual int FrameRect(double radiusX,double radiusY) {
			return XUtils.KeepAlive(this,this.mDoc.FrameRect(radiusX,radiusY,false));
		}

		/// <summary>
		/// Adds a filled rectangle.
		/// </summary>
		[Category("Operation"),Description("Add a filled rectangle - return the line ID.")]
		public virtual int FillRect() {
			return XUtils.KeepAlive(this,this.mDoc.FillRect(0.0,0.0));
		}

		/// <summary>
		/// Adds a filled rounded rectangle.
		/// </summary>
		[Category("Operation"),Description("Add a filled rounded rectangle - return the line ID.")]
		public virtual int FillRect(double radiusX,double radiusY) {
			return XUtils.KeepAlive(this,this.mDoc.FillRect(radiusX,radiusY));
		}

		/// <summary>
		/// Deletes a specified object.
		/// </summary>
		[Category("Operation"),Description("Delete a specified object.")]
		public virtual void Delete(int id) {
			this.mDoc.DeleteItem(id);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Write the contents of the current document to a new file.
		/// </summary>
		[Category("Operation"),Description("Save the PDF as a file.")]
		public virtual void Save(string path) {
			string problem;
			// Any problem is raised only after the wrapper has been kept alive past the native
			// save.
			this.mDoc.Save(path,null,out problem);
			GC.KeepAlive(this);
			if (problem!=null) throw PDFException.Create(problem);
		}

		/// <summary>
		/// Write the contents of the current document to a stream.
		/// </summary>
		[Category("Operation"),Description("Write the PDF to a stream.")]
		public virtual void Save(Stream stream) {
			XUtils.SaveToStream(this.mDoc,null,stream);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Gets the current contents of the document as a byte buffer.
		/// </summary>
		[Category("Operation"),Description("Get the PDF as raw data.")]
		public virtual byte[] GetData() {
			return XUtils.KeepAlive(this,XUtils.GetData(this.mDoc,null));
		}

		/// <summary>
		/// Read in an existing PDF document a byte array.
		/// </summary>
		[Category("Operation"),Description("Read an existing PDF from data.")]
		public virtual void Read(byte[] data) { this.Read(data,null); }

		/// <summary>
		/// Read in an existing PDF document a byte array.
		/// </summary>
		[Category("Operation"),Description("Read an existing PDF from data.")]
		public virtual void Read(byte[] data,string password) {
			string problem;
			// Minus one lets the native reader take the length from the whole buffer.
			this.mDoc.ReadData(data,-1,password,0,out problem);
			GC.KeepAlive(this);
			if (problem!=null) throw PDFException.Create(problem);
		}

		/// <summary>
		/// Read in an existing PDF document from a file.
		/// </summary>
		[Category("Operation"),Description("Read an existing PDF from file.")]
		public virtual void Read(string path) {
			this.Read(path,null);
		}

		/// <summary>
		/// Read in an existing PDF document from a file.
		/// </summary>
		[Category("Operation"),Description("Read an existing PDF from file.")]
		public virtual void Read(string path,string password) {
			string problem;
			this.mDoc.ReadPath(path,password,0,out problem);
			GC.KeepAlive(this);
			if (problem!=null) throw PDFException.Create(problem);
		}

		/// <summary>
		/// Read in an existing PDF document from a stream.
		/// </summary>
		[Category("Operation"),Description("Read an existing PDF from stream.")]
		public virtual void Read(Stream stream) {
			byte[] data;
			int read;
			try {
				// The buffer is sized from the stream length, so the stream must support seeking
				// and report its length.
				data=new byte[stream.Length];
				read=stream.Read(data,0,data.Length);
				// Reads repeat until the buffer is full or a read returns zero; read holds the
				// byte count, so a short stream passes only the bytes received.
				for (int n=read;read<data.Length && n>0;n=stream.Read(data,read,data.Length-read),read+=n);
			} catch (PDFException) { throw;
			} catch (Exception e) { throw PDFException.Transcode(e,false);
			}
			// On success data is always set, since any failure above has already thrown.
			if (data!=null) {
				string problem;
				// Passes the actual number of bytes read rather than the buffer length, so
				// unfilled tail bytes are not parsed.
				this.mDoc.ReadData(data,read,null,0,out problem);
				GC.KeepAlive(this);
				if (problem!=null) throw PDFException.Create(problem);
			}
		}

		/// <summary>
		/// Adds and embeds a font to the document and reassigns the current font to the new font.
		/// </summary>
		[Category("Operation"),Description("Embed a font resource - return the font ID.")]
		public virtual int EmbedFont(string font) {
			return XUtils.KeepAlive(this,this.mDoc.EmbedFont(font,"",false,false,false));
		}

		/// <summary>
		/// Adds a font to the document and reassigns the current font ID.
		/// </summary>
		[Category("Operation"),Description("Embed a font resource - return the font ID.")]
		public virtual int EmbedFont(string font, string language) {
			return XUtils.KeepAlive(this,this.mDoc.EmbedFont(font,language,false,false,false));
		}

		/// <summary>
		/// Adds a font to the document and reassigns the current font ID.
		/// </summary>
		[Category("Operation"),Description("Embed a font resource - return the font ID.")]
		public virtual int EmbedFont(string font, string language, bool vertical) {
			return XUtils.KeepAlive(this,this.mDoc.EmbedFont(font,language,vertical,false,false));
		}

		/// <summary>
		/// Adds a font to the document and reassigns the current font ID.
		/// </summary>
		[Category("Operation"),Description("Embed a font resource - return the font ID.")]
		public virtual int EmbedFont(string font,string language,bool vertical,bool subset) {
			return XUtils.KeepAlive(this,this.mDoc.EmbedFont(font,language,vertical,subset,false));
		}

		/// <summary>
		/// Alters an aspect of an existing object.
		/// </summary>
		[Category("Operation"),Description("Alters an aspect of an existing object.")]
		public virtual void SetInfo(int id,string type,string info) {
			this.mDoc.SetInfo(id,type,info);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Adds a bookmark for the current page.
		/// </summary>
		[Category("Operation"),Description("Adds a bookmark for the current page.")]
		public virtual int AddBookmark(string path,bool expanded) {
			return XUtils.KeepAlive(this,this.mDoc.AddBookmark(path,expanded));
		}

		/// <summary>
		/// Adds a native PDF object to the document.
		/// </summary>
		[Category("Operation"),Description("Adds a native PDF object to the document.")]
		public virtual int AddObject(string obj) {
			return XUtils.KeepAlive(this,this.mDoc.AddObject(obj));
		}

		/// <summary>
		/// Flattens and compresses the current page.
		/// </summary>
		[Category("Operation"),Description("Flattens and compresses the current page.")]
		public virtual int Flatten() {
			// Minus one selects the current page.
			return XUtils.KeepAlive(this,this.mDoc.Flatten(-1));
		}

		/// <summary>
		/// Clears the document freeing up resources.
		/// </summary>
		[Category("Operation"),Description("Clears the document freeing up resources.")]
		public virtual void Clear() {
			this.mDoc.Clear();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Adds an alignment grid.
		/// </summary>
		[Category("Operation"),Description("Adds an alignment grid to help position objects.")]
		public virtual int AddGrid() {
			return XUtils.KeepAlive(this,this.mDoc.AddGrid());
		}

		/// <summary>
		/// Gets or sets the current page number (allows one based indexing of documents).
		/// </summary>
		[Category("Settings"),Description("TThe page number (one is the first page).")]
		public virtual int PageNumber {
			get { return XUtils.KeepAlive(this,this.mDoc.PageNumber); }
			set { this.mDoc.PageNumber=value; GC.KeepAlive(this);}
		}

		/// <summary>
		/// Gets the number of pages in the document.
		/// </summary>
		[Category("Settings"),Description("The number of pages in the document.")]
		public virtual int PageCount {
			get { return XUtils.KeepAlive(this,this.mDoc.PageCount); }
		}

		/// <summary>
		/// Appends a PDF document to the end of the current document.
		/// </summary>
		[Category("Operation"),Description("Appends a PDF document to the end of the current document.")]
		public virtual void Append(Doc doc) {
			// The other document must stay alive until the native append has finished with its
			// handle.
			this.mDoc.Append(doc.mDoc);
			GC.KeepAlive(this);
			GC.KeepAlive(doc);
		}

		/// <summary>
		/// Draws an arc.
		/// </summary>
		[Category("Operation"),Description("Add an arc - return the line ID.")]
		public virtual int AddArc(double angle1,double angle2,double cx,double cy,double rx,double ry) {
			// The false flag matches the other drawing calls, which pass false for the same
			// option.
			return XUtils.KeepAlive(this,this.mDoc.AddArc(angle1,angle2,cx,cy,rx,ry,false));
		}

		/// <summary>
		/// Gets or sets the current line options.
		/// </summary>
		[Category("Settings"),Description("The current line options.")]
		public virtual string Options {
			get { return XUtils.KeepAlive(this,this.mDoc.Options); }
			set { this.mDoc.Options=value; GC.KeepAlive(this);}
		}
	}
}
