using System;
using System.ComponentModel;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf5.Objects {
	/// <summary>
	/// A Pages node within the document.
	/// </summary>
    [Category("Component")]
	[Description("A Pages node within the document.")]
    public class Pages : IndirectObject {
		
		#region Implementation			
        /// <summary>
        /// Internal; created by the factory with the collection used to resolve Parent and page
        /// IDs.
        /// </summary>
        internal Pages(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}
		#endregion

		/// <summary>
		/// The parent of this node.
		/// </summary>
		[Category("Settings")]
		[Description("The parent of this node.")]
		public Pages Parent {
            get {
                // Same lookup as Page.Parent. Null without a collection or when the parent slot is
                // not a Pages node.
                return mObjects != null ? mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Pages : null;
            }
		}

		/// <summary>
		/// The number of visible pages under this node.
		/// </summary>
		[Category("Settings")]
		[Description("The number of visible pages under this node.")]
		public int Count {
            get {
                // Read from the native node on every call, never cached.
                return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Count, 0));
            }
		}
		
		/// <summary>
		/// Gets all the visible Page objects under this node.
		/// </summary>
		[Category("Settings")]
		[Description("Gets all the visible Page objects under this node.")]
		public Page[] GetPageArray() {
            // Page IDs arrive as a string. Those that don't resolve to Page objects come back
            // through MakeArray's typed lookup.
            string outStr = mIndirectObject.get_PropString(ObjectMethod.Pages, 0);
            GC.KeepAlive(this);
            return Page.MakeArray(Utilities.StringToIntArray(outStr), mObjects);
		}

		internal new static Pages[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<Pages>(inIDs, inObjects);
		}
	}

}
