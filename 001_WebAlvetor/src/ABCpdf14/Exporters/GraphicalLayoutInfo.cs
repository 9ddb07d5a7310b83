/*
 * Holds a layout identifier together with the transform and rectangle it was placed with; all
 * three are set once in the constructor and afterwards only read, because every setter is private.
 */
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Exporters
{
    internal sealed class GraphicalLayoutInfo
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private XTransform m_transform;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private XRect m_rect;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private SerializableString m_layoutId;

        internal GraphicalLayoutInfo(SerializableString serializedString, XTransform transform, XRect rect)
        {
            LayoutId = serializedString;
            Rect = rect;
            Transform = transform;
        }

        public XTransform Transform
        {
            get
            {
                return m_transform;
            }
            private set
            {
                m_transform = value;
            }
        }

        public XRect Rect
        {
            get
            {
                return m_rect;
            }
            private set
            {
                m_rect = value;
            }
        }

        /// <summary>
        /// Exposes only the Info text of the stored SerializableString, so callers get a plain
        /// string and never the serializable wrapper itself.
        /// </summary>
        public string LayoutID
        {
            get
            {
                return LayoutId.Info;
            }
        }

        private SerializableString LayoutId
        {
            get
            {
                return m_layoutId;
            }
            set
            {
                m_layoutId = value;
            }
        }
    }
}
