using System.Runtime.CompilerServices;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Operations {
	/// <summary>
	/// Operator to performs a drawing operation for an Annotation
	/// </summary>
	internal sealed class DrawAnnotationOperator : TaggedTextItem {
		#region Constructor

		private DrawAnnotationOperator() {
		}

		/// <summary>
		/// The doc argument is not used. Annotations are not tied to a content stream or XObject,
		/// so those IDs are always zero.
		/// </summary>
		public DrawAnnotationOperator(Doc doc, int pageID, Annotation annot, string alt, XRect rect) {
			mPageID = pageID;
			Annotation = annot;
			Alt = alt;
			Rect = rect;
		}

		#endregion

		#region Accessors
	
		public override int PageID { get { return mPageID; }}
		/// <summary>
		/// Gets the ID of the page stream containing the tag span. Always zero.
		/// </summary>
		public override int StreamID { get { return 0; } }
		/// <summary>
		/// Gets the ID of the Form XObject. Always zero.
		/// </summary>
		public override int XObjectID {get {return 0;} }

		#endregion

		#region Public fields
		private int mPageID;
		public Annotation Annotation;
		public string			Alt;
		public XRect			Rect;
		#endregion 
	}
}
