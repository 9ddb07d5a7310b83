using System.Runtime.CompilerServices;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;


namespace WebAlvetor.ABCpdf11.Operations
{
	/// <summary>
	/// Operator to performs a drawing operation for an image
	/// </summary>
	internal sealed class DrawImageOperator : TaggedTextItem 
	{
		#region Constructor

		private DrawImageOperator() 
		{
		}

		public DrawImageOperator(Doc doc, int pageID, int streamID, int mcid, PixMap pixmap, string alt, XRect rect) 
		{
			mPageID = pageID;
			mStreamID = streamID;
			// A nonzero XObjectID is reported only when the stream is itself a Form XObject; page
			// content streams give zero.
			mXObjectID = TagUtils.IsFormXObject(doc, mStreamID) ? mStreamID : 0;
			Mcid = mcid;
			PixMap = pixmap;
			Alt = alt;
			Rect = rect;
		}

		#endregion

		#region Accessors
	
		public override int PageID { get { return mPageID; }}
		/// <summary>
		/// Gets the ID of the stream containing the tag span.
		/// </summary>
		public override int StreamID { get { return mStreamID; }}

		/// <summary>
		/// Gets the ID of the Form XObject containing the token, or zero if not a Form XObject.
		/// </summary>
		public override int XObjectID { get { return mXObjectID; } }

		#endregion

		#region public fields
		public PixMap			PixMap;
		public string			Alt;
		public XRect			Rect;

		private int mPageID;
		private	int mStreamID;
		private int mXObjectID;
		#endregion 
	}	
}
