using System;
using System.ComponentModel;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf5.Objects {
	/// <summary>
	/// A visible page within the document.
	/// </summary>
    [Category("Component")]
	[Description("A visible page within the document.")]
    public class Page : IndirectObject {
		
		#region Implementation			
        /// <summary>
        /// Internal; built by the object factory and bound to the collection that will resolve its
        /// IDs.
        /// </summary>
        internal Page(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}
		#endregion

		/// <summary>
		/// The parent of this page.
		/// </summary>
		[Category("Settings")]
		[Description("The parent of this page.")]
		public Pages Parent {
            get {
                // The native Parent value is an object ID resolved through the collection. The
                // result is null when the page has no collection or the slot is not a Pages node.
                return mObjects != null ? mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Pages : null;
            }
		}

		/// <summary>
		/// Gets all the content Layers for the page.
		/// </summary>
		[Category("Settings")]
		[Description("Gets all the content Layers for the page.")]
		public StreamObject[] GetLayers() {
            // The native call returns the layer IDs as a string. These are parsed to ints and
            // resolved in mObjects.
            string outStr = mIndirectObject.get_PropString(ObjectMethod.Layers, 0);
            GC.KeepAlive(this);
            return StreamObject.MakeArray(Utilities.StringToIntArray(outStr), mObjects);
		}

		/// <summary>
		/// Gets all the Annotations on the page.
		/// </summary>
		[Category("Settings")]
		[Description("Gets all the Annotations on the page.")]
		public Annotation[] GetAnnotations() {
            string outStr = mIndirectObject.get_PropString(ObjectMethod.Annotations, 0);
            GC.KeepAlive(this);
            return Annotation.MakeArray(Utilities.StringToIntArray(outStr), mObjects);
		}

		/// <summary>
		/// Detaches a content stream from the page.
		/// </summary>
		[Category("Settings")]
		[Description("Detaches a content stream from the page.")]
		public void Detach(StreamObject inStream) {
            // Only the stream's ID is passed, so inStream must be non-null. Its ID is used even
            // when it belongs to another collection.
            mIndirectObject.set_PropInt32(ObjectMethod.Detach, inStream.ID, 0);
            GC.KeepAlive(this);
		}

		internal new static Page[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<Page>(inIDs, inObjects);
		}
	}

}
