/*
 * Scan reads a page's content stream and the content of any form XObjects it draws, and records
 * which XObject and font names each object's content uses. It then resolves each name to its
 * resource entry by searching the object's chain of owners. Records are stored in _infos by object
 * ID and persist across Scan calls, so an object already reached from an earlier page is not
 * scanned again for a later page. Purge runs after the scans: it gives each recorded object its
 * own resources, detaches nested forms from their enclosing owners, and then cuts the XObject and
 * Font dictionaries down to the names found when the matching flag is set.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
    internal class ResourcePurger
    {
        readonly Resorcerer _resorcerer = new();
        /// <summary>
        /// Holds one record per scanned object ID, owned by the first page whose scan reached that
        /// object.
        /// </summary>
        internal readonly Dictionary<int, RezInfo> _infos = new();
        public bool PurgeImages;
        /// <summary>
        /// Set this before calling Scan, because each RezInfo allocates its Fonts map only if the
        /// flag is set when the record is created.
        /// </summary>
        public bool PurgeFonts;

        public ResourcePurger()
        {            
        }

        /// <summary>
        /// Starts the recursion with the page as both root and current object, an empty owner chain
        /// and a fresh visited set.
        /// </summary>
        public void Scan(Page page) => Scan(page, page, new(), new());

        private void Scan(Page page, IndirectObject io, List<IndirectObject> owners, HashSet<int> vis)
        {
            // The visited set stops the recursion from looping when forms reference each other
            // within one page.
            if (io == null || vis.Contains(io.ID)) return;
            vis.Add(io.ID);

            RezInfo info = null;
            _infos.TryGetValue(io.ID, out info);
            if (info == null)
            {
                // The chain lists the current object first, then its owners from the inside out.
                // For example, form G inside form F on page P gets the chain [G, F, P].
                var owners2 = new List<IndirectObject>(owners.Count + 1) { io };
                owners2.AddRange(owners);
                info = new RezInfo(page, io, owners2, PurgeFonts);
                _infos[io.ID] = info;
            }
            // An object first recorded under another page keeps that page's record and is skipped
            // here.
            if (info.Page.ID != page.ID) return; //already handled

            var pg = io as Page;
            var xo = io as FormXObject;

            byte[] cont = pg?.GetContentData();
            if (xo != null)
            {
                // The first call, with a null buffer, returns the decompressed length, and the
                // second call fills the array sized to that length.
                cont = new byte[xo.CopyDecompressedData(null, 0, int.MaxValue)];
                xo.CopyDecompressedData(cont, 0, int.MaxValue);
            }
            var content = ArrayAtom.FromContentStream(cont);
            foreach (var op in OpAtom.Find(content, "Do"))
            {
                var nx = OpAtom.GetParameter(content, op.Item2) as NameAtom;
                // Values stay null until the names are resolved against the owner chain below.
                if (nx != null) info.XObjs[nx.Text] = null;
            }

            if (info.Fonts != null)
            {
                foreach (var op in OpAtom.Find(content, "Tf"))
                {
                    var items = OpAtom.GetParameters(content, op.Item2);
                    if (items != null)
                    {
                        // The first operand of Tf is the font resource name.
                        var tfnm = (NameAtom)items[0];
                        info.Fonts[tfnm.Text] = null;
                    }
                }
            }
            if (info.XObjs != null)
            {
                var xobjs = new Dictionary<string, AtomAndObject>();
                foreach (var op in info.XObjs)
                {
                    // Each name is looked up through the owner chain, and a name that no owner's
                    // resources define throws and aborts the scan.
                    var rez = _resorcerer.GetResource(info.Owners, ResourceType.XObject, op.Key);
                    if (rez == null) throw new Exception("" + io.ID + ": XObject " + op.Key + " could not be matched to resources");
                    xobjs[op.Key] = rez;
                }
                info.XObjs = xobjs;
            }
            if (info.Fonts != null)
            {
                var fonts = new Dictionary<string, AtomAndObject>();
                foreach (var op in info.Fonts)
                {
                    var rez = _resorcerer.GetResource(info.Owners, ResourceType.Font, op.Key);
                    if (rez == null) throw new Exception("" + io.ID + ": Font " + op.Key + " could not be matched to resources");
                    fonts[op.Key] = rez;
                }
                info.Fonts = fonts;
            }

            // Recursion enters only form XObjects and passes this object's chain so that nested
            // forms can reach resources of outer owners.
            foreach (var kv in info.XObjs)
            {
                if (kv.Value.Object is FormXObject)
                {
                    Scan(page, kv.Value.Object, info.Owners, vis);
                }
            }
        }

        public void Purge()
        {
            foreach (var kv in _infos)
            {
                var info = kv.Value;
                IndirectObject.MakeResourcesSelfContained(info.IO);
            }

            foreach (var kv in _infos)
            {
                var info = kv.Value;
                var fo = info.IO as FormXObject;
                if (fo != null && info.Owners.Count > 1)
                {
                    // The range drops the form itself at index 0, so lookups search only enclosing
                    // owners. For example, the chain [G, F, P] becomes [F, P].
                    var escOwners = info.Owners.GetRange(1, info.Owners.Count - 1);
                    fo.MakeIndependent
                    (
                        GetResourceIndStub
                        (
                            escOwners
                        )
                    );
                }
            }

            foreach (var kv in _infos)
            {
                var info = kv.Value;
                // The Resources dictionary is read after the first pass, so it is the object's own
                // copy.
                var d = info.IO.Resolve(Atom.GetItem(info.IO.Atom, "Resources")) as DictAtom;

                if (PurgeImages)
                {
                    // The whole XObject dictionary is replaced by a new one that holds clones of
                    // only the referenced entries, so no atom is shared with the old dictionary.
                    var d2 = Atom.SetItem(d, "XObject", new DictAtom()) as DictAtom;
                    foreach (var kv2 in info.XObjs) d2[kv2.Key] = kv2.Value.Atom.Clone();
                }
                if (PurgeFonts)
                {
                    var d3 = Atom.SetItem(d, "Font", new DictAtom()) as DictAtom;
                    foreach (var kv2 in info.Fonts) d3[kv2.Key] = kv2.Value.Atom.Clone();
                }
            }

        }

        /// <summary>
        /// Returns the first matching owner's entire subdictionary for that resource type, not the
        /// single named entry, and returns null when no enclosing owner defines the name.
        /// </summary>
        private Atom GetResourceIndStub(List<IndirectObject> escOwners, ResourceType rtype, string name)
        {
            // The first owner in the chain whose resources give the name holds the stub.
            IndirectObject owner = escOwners.Find(o => o != null && _resorcerer.GetResource(o, rtype, name) != null);
            if (owner == null) return null;
            return Atom.GetItem(
                    Atom.GetItem(
                        owner.Atom,
                            Resorcerer.ResourcesKey),
                                Resorcerer.ResourceTypeToPdfKeyString(rtype)) as DictAtom;
        }

        private Func<ResourceType, string, Atom> GetResourceIndStub(List<IndirectObject> escOwners)
        {
            // Binds the enclosing owner list into the two-argument callback that MakeIndependent
            // receives.
            return delegate (ResourceType rtype, string name)
            {
                return GetResourceIndStub(escOwners, rtype, name);
            };
        }

        #region stuff
        internal class RezInfo
        {
            public readonly Page Page;
            public readonly IndirectObject IO;
            public readonly List<IndirectObject> Owners;

            /// <summary>
            /// Scan first fills this with referenced names mapped to null, then replaces it with
            /// the resolved entries.
            /// </summary>
            public Dictionary<string, AtomAndObject> XObjs;
            public Dictionary<string, AtomAndObject> Fonts; //null if not purging

            private RezInfo()
            {                
            }

            public RezInfo(Page page, IndirectObject io, List<IndirectObject> owners, bool purgeFonts)
            {
                Page = page;
                IO = io;
                Owners = owners;
                XObjs = new Dictionary<string, AtomAndObject>();
                Fonts = purgeFonts ? new () : null;
            }

            public string ToStringDbg()
            {
                var sb = new System.Text.StringBuilder("RezInfo:\r\n");
                sb.AppendLine($"- Page: {(Page != null ? Page.ID.ToString() : "NONE")}");
                sb.AppendLine($"- Field IO: {(IO != null ? IO.ID.ToString() : "NONE")}");

                AppendDictionary(nameof(XObjs), XObjs, sb);
                AppendDictionary(nameof(Fonts), Fonts, sb);

                sb.AppendLine("END RezInfo");
                return sb.ToString();
            }

            void AppendDictionary(string t, Dictionary<string,AtomAndObject> d, System.Text.StringBuilder sb)
            {
                if (d == null)
                {
                    sb.AppendLine($"{t} NOT USED\r\n");
                    return;
                }

                sb.AppendLine(t + ":");
                foreach (var x in d)
                {
                    var key = x.Key ?? "NONE";
                    var val = "NONE";
                    if (x.Value != null)
                    {
                        var av = "atom: " + (x.Value.Atom != null ? x.Value.Atom.ToString() : "NONE");
                        // The ID is boxed to object so both branches of the conditional share a
                        // type.
                        var iov = $"io: {(x.Value.Object != null ? (object)x.Value.Object.ID : "NONE")}";
                        val = $"({av} {iov})";
                    }
                    sb.AppendLine($"  - {key}: {val}");
                }
                sb.AppendLine("");
            }
        }
        #endregion
    }    
}
