namespace WebAlvetor.ABCpdf7.Objects
{
    using WebAlvetor.ABCpdf14.Internal;
    using System;

    /// <summary>
    ///  <para>
    /// 		A multistyled text object appearing on a page. 
    /// 
    ///  </para>
    /// </summary>
    [global::System.ComponentModel.Category("Component")]
    [global::System.ComponentModel.Description("A multistyled text object appearing on a page.")]
    public class TextLayer : Layer
    {
        /// <summary>
        ///  <para>
        /// 		The number of characters appearing on the page. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The number of characters appearing on the page.")]
        public Int32 Characters { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Characters, 0)); } }

        /// <summary>
        ///  <para>
        /// 		The number of lines appearing on the page. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The number of lines appearing on the page.")]
        public Int32 Lines { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Lines, 0))  ; } }

        /// <summary>
        ///  <para>
        /// 		Whether the text had to be truncated. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Whether the text had to be truncated.")]
        public Boolean Truncated { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0)); } }

        /// <summary>
        ///  <para>
        /// 		The previous text object in the text chain. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The previous text object in the text chain.")]
        public TextLayer Previous { get { return mObjects == null? null: mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Previous, 0))] as TextLayer; } }

        /// <summary>
        ///  <para>
        /// 		Whether the text had to be truncated. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Whether the text had to be truncated.")]
        public XPoint EndPos { get { return new XPoint(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.EndPos, 0))); } }

        /// <summary>
        /// Wraps an existing native layer. TextLayer objects are only created internally, from
        /// objects that are already in a soup.
        /// </summary>
        internal TextLayer(NIndirectObject inIndirectObject,
            ObjectSoup objects) : base(inIndirectObject, objects)
        {
        }

        /// <summary>
        /// Builds TextLayer wrappers for a batch of object IDs, typically the text chain of a page.
        /// </summary>
        internal static TextLayer[] MakeArray(Int32[] inIDs,
            ObjectSoup inObjects)
        {
            return MakeArray<TextLayer>(inIDs, inObjects);
        }
    }
}
