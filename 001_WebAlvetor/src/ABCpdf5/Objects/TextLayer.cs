using System.ComponentModel;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf5.Objects {
    /// <summary>
    /// A multistyled text layer on a page.  Returned by DePlot.
    /// </summary>
    [Category("Component")]
	[Description("A multistyled text object appearing on a page.")]
    public class TextLayer : Layer {

		#region Implementation			
        /// <summary>
        /// Internal; the factory creates text layers with their owning collection.
        /// </summary>
        internal TextLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}
		#endregion
	
        /// <summary>
		/// The number of characters appearing on the page.
		/// </summary>
		[Category("Settings")]
		[Description("The number of characters appearing on the page.")]
		public int Characters {
			// Counts come from the native object on each read.
			get => XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Characters, 0));
		}
		
		/// <summary>
		/// The number of lines appearing on the page.
		/// </summary>
		[Category("Settings")]
		[Description("The number of lines appearing on the page.")]
		public int Lines {
			get => XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Lines, 0));
		}

		/// <summary>
		/// Whether the text had to be truncated.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the text had to be truncated.")]
		public bool Truncated {
			get => XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0));
		}

		/// <summary>
		/// The previous text object in the text chain.
		/// </summary>
		[Category("Settings")]
		[Description("The previous text object in the text chain.")]
		public TextLayer Previous {
			// The previous ID is resolved through the collection. Null without a collection or
			// when that slot is not a TextLayer.
			get => mObjects != null ? mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Previous, 0))] as TextLayer : null;
		}

		/// <summary>
		/// The position at which the text ended.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the text had to be truncated.")]
		public XPoint EndPos {
			// The native value is a string parsed by XPoint, so a new XPoint is built on every
			// read.
			get => new XPoint(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.EndPos, 0)));
		}

		internal new static TextLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<TextLayer>(inIDs, inObjects);
		}
	}
}
