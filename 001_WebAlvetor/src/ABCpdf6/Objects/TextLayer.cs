/*
 * Reports on text written to a page: how many characters and lines were placed, whether it was cut
 * short, where it ended and which text object came before it in a chain. Each property reads one
 * value from the underlying native object at index 0 on every access, so nothing is cached in the
 * wrapper.
 */
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf6.Objects
{
    /// <summary>
    /// Text written onto a page.
    /// </summary>
    /// <remarks>
    /// <para>
    ///   <see cref="TextLayer"/> objects record information about text 
    ///   written to a graphic layer. The <see cref="EndPos"/> and
    ///   <see cref="Previous"/> values can be used to follow 'chained' text.
    /// </para>
    /// </remarks>
    /// <seealso cref="Layer"/>
    [Description("A multistyled text object appearing on a page.")]
    [Category("Component")]
    public class TextLayer : Layer
    {
        #region Constructors

        internal TextLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {

        }

        #endregion

        #region Settings

        [Description("The number of characters appearing on the page.")]
        [Category("Settings")]
        public int Characters {
            get {
                return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Characters, 0));
            }
        }

        [Description("The number of lines appearing on the page.")]
        [Category("Settings")]
        public int Lines {
            get {
                return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Lines, 0));
            }
        }

        [Description("Whether the text had to be truncated.")]
        [Category("Settings")]
        public bool Truncated {
            get {
                return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0));
            }
        }

        [Description("The previous text object in the text chain.")]
        [Category("Settings")]
        public TextLayer Previous {
            get {
                // Looks up the previous object's ID in the soup. The result is null when there is
                // no soup or when the object at that ID is not a TextLayer.
                return mObjects == null ? null : mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Previous, 0))] as TextLayer;
            }
        }

        [Description("Whether the text had to be truncated.")]
        [Category("Settings")]
        public XPoint EndPos {
            get {
                // The end position is stored as a string and parsed into an XPoint on each read.
                return new XPoint(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.EndPos, 0)));
            }
        }

        #endregion

        #region Internal

        /// <summary>
        /// Turns object IDs from the given soup into typed TextLayer objects through the shared
        /// generic helper.
        /// </summary>
        internal static TextLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return MakeArray<TextLayer>(inIDs, inObjects);
        }

        #endregion
    }
}
