using System;

using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12
{
    class DocToXRectSynchonizer
    {
        public DocToXRectSynchonizer(IndirectObject io, string path, string parent)
        {
            this.io = io;
            this.path = path;
            this.parent = parent;
            sync = true;
        }

        public XRect UpdateDocFromXRect(XRect rect)
        {
            if (!sync)
                return rect;
            Doc doc = io?.Doc;
            if (doc == null)
                return rect;
            if (rect != null)
                doc.SetInfo(io.ID, path + "/Rect", rect.String);
            else
                doc.SetInfo(io.ID, path + "/Rect", string.Empty);
            return rect;
        }

        public XRect UpdateXRectFromDoc(XRect rect)
        {
            Doc doc = io?.Doc;
            if (rect == null || doc == null)
                return null;
            int ID = io.ID;
            try
            {
                sync = false;
                int i;
                string s = string.Empty;
                for (i = 1; i < 100; i++)
                {
                    s = doc.GetInfo(ID, path + "/Rect");
                    if (s.Length > 0)
                    {
                        rect.mRect.String = s;
                        break;
                    }
                    ID = parent != null ? doc.GetInfoInt(ID, parent + "/N") : 0;
                    if (ID == 0)
                        break;
                }
                if (ID == 0)
                    rect.SetRect(0, 0, 0, 0);
            }
            finally
            {
                sync = true;
            }
            GC.KeepAlive(rect);
            if (ID == 0)
                return null;
            return rect;
        }

        IndirectObject io;
        string path;
        string parent;
        bool sync;
    }
}
