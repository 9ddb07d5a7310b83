/*
 * Keeps the number tree that maps integer keys to structure items, loading it lazily from the
 * structure root and writing it back only when something has changed. EnsureLoaded reads the tree,
 * sets the next free key to one above the largest stored key, and scans every page, its
 * annotations, their appearances and certain resources to map each key back to the object that
 * carries it. AddParent hands out new keys, stamps them on objects and adds tree entries, and
 * Commit saves the tree and the key counter into the root. AssignPagesToStructItems uses those
 * mappings to give each resolved structure item a reference to its page or annotation page, once
 * per instance.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Operations.Accessibility {
    public class ParentTree {
        //----

        Structure                       structure;  // must always be assigned for ParentTree to work
        DictAtom                        treeDict;  // ParentTree can be created when ParentTree is missing
        Dictionary<int, Atom>           tree; // pdf data -> ABCpdf data
        int                             nextKey; // current ID (when modified)
        Dictionary<int, Structure.StructParent> parents;        // target to parent mapping

        bool                            pagesAssigned;

        //----

        internal bool CommitRequired;

        //----

        ParentTree() { }

        internal ParentTree(Structure structure) {
            this.structure = structure;
            // treeDict stays null when the root entry is absent or does not resolve to a
            // dictionary; Commit still writes a fresh tree from the in-memory map.
            treeDict = this.structure.Catalog.Resolve(Atom.GetItem(this.structure.Root.Atom, am.bkj(1513016018))) as DictAtom;
        }

        //----

        internal bool AssignPagesToStructItems() {
            // Later calls do nothing and return false, so callers can tell whether the assignment
            // ran.
            if (this.pagesAssigned) { return false; }
            this.EnsureLoaded();
            foreach (var s in this.parents) {
                var num = s.Key;
                var container = s.Value.Owner;
                // Objects keyed by the single-key entry map to one item; objects keyed by the
                // array entry map to an array of items, handled in the else branch.
                if (s.Value.StructParentsID == null) {
                    if (container is Annotation) {
                        var page = ((Annotation)container).Page;
                        var obj = this.structure.Catalog.Resolve(this.tree[num]);
                        if (obj != null) {
                            Atom.SetItem(obj, am.bkj(1513005823), new RefAtom(page));
                        }
                    }
                } else {
                    if (container is Page) {
                        // A missing key or a non-array entry gives a count of zero, so that page
                        // is skipped.
                        var arr = this.tree.TryGetValue(num, out var entry) ? this.structure.Catalog.Resolve(entry) as ArrayAtom : null;
                        int count = arr != null ? arr.Count : 0;
                        for (var ai = 0; ai < count; ai++) {
                            var obj = this.structure.Catalog.Resolve(arr[ai]);
                            if (obj != null) {
                                Atom.SetItem(obj, am.bkj(1513005823), new RefAtom(container));
                            }
                        }
                    }
                }
            }
            this.pagesAssigned = true;
            return true;
        }

        //----

        // this still works even if there is no parent tree
        public int AddStructParent(IndirectObject parent, IndirectObject target, bool commit = true) {
            return this.AddParent(parent, new RefAtom(target), true, commit);
        }
        public int AddStructParents(IndirectObject parent, ArrayAtom target, bool commit = true) {
            return this.AddParent(parent, target, false, commit);
        }

        [Obsolete("Use AddStructParent(IndirectObject parent, IndirectObject target) instead")]
        public int AddStructParents(IndirectObject parent, bool commit = true) {
            return this.AddStructParents(parent, null, commit);
        }
        [Obsolete("Use AddStructParent(IndirectObject parent, IndirectObject target) instead")]
        public int AddStructParent(IndirectObject io, bool commit = true) {
            return this.AddStructParent(io, io, commit);
        }

        int AddParent(IndirectObject parent, Atom target, bool single, bool commit) {
            this.EnsureLoaded();
            // With stored keys 0, 3 and 7, nextKey is 8, so this call returns 8 and leaves 9 for
            // the next one.
            var i = this.nextKey++;
            // A null target still reserves and stamps the key, but adds no tree entry.
            if (target != null) {
                this.tree.Add(i, target);
            }
            // The key name written depends on single, matching the two cases RegisterParent
            // checks.
            Atom.SetItem(parent.Atom, single ? am.bkj(1512994313) : am.bkj(1513008032), new NumAtom(i));
            this.parents[i] = new Structure.StructParent(parent, parent);
            this.CommitRequired = true;

            // Passing commit false lets several additions share one Commit call.
            if (commit) { this.Commit(); }
            return i;
        }

        internal void Commit() {
            if (this.CommitRequired) {
                // The whole in-memory tree is saved as a new number tree, and the root is pointed
                // at it, replacing any earlier one.
                var newDictionary = StructUtils.SaveNumberTree(this.tree, this.structure.Catalog.Soup);
                Atom.SetItem(this.structure.Root.Atom, am.bkj(1513016018), new RefAtom(newDictionary));
                // The counter is stored too, so a later load can account for keys already handed
                // out.
                Atom.SetItem(this.structure.Root.Atom, am.bkj(1513015984), new NumAtom(this.nextKey));
                this.CommitRequired = false;
            }
        }

        //----

        void EnsureLoaded() {
            if (this.tree != null) { return; } // this is to support lazy init
            this.tree = StructUtils.LoadNumberTree(this.structure.Catalog, this.treeDict);
            // Starting at -1 makes an empty tree give a first key of 0.
            this.nextKey = -1;
            foreach (var kvp in this.tree) {
                this.nextKey = Math.Max(this.nextKey, kvp.Key);
            }
            ++this.nextKey;
            this.parents = this.FindParents();
        }

        /// <summary>
        /// Both accessors load on first use, so callers never see the null maps.
        /// </summary>
        internal Dictionary<int, Atom> Tree { get { this.EnsureLoaded(); return this.tree; } }
        internal Dictionary<int, Structure.StructParent> Parents { get { this.EnsureLoaded(); return this.parents; } }

        //----

        Dictionary<int, Structure.StructParent> FindParents() {
            var targets = new Dictionary<int, Structure.StructParent>();
            // Objects are tracked by ID so an object reached from more than one page or annotation
            // is registered only once.
            var visited = new HashSet<int>();

            foreach (var page in this.structure.Catalog.Pages.GetPageArrayAll()) {

                this.RegisterParent(page, targets, visited);

                foreach (var annot in page.GetAnnotations()) {
                    this.RegisterParent(annot, targets, visited);
                    foreach (var apx in annot.GetAppearances()) {
                        this.RegisterParent(apx, targets, visited);
                    }
                }

                // Matching resources are resolved to indirect objects and checked like pages and
                // annotations.
                foreach (var res in page.GetResourcesByType(am.bkj(1512967730), true, true, true, true, null)) {
                    this.RegisterParent(this.structure.Catalog.ResolveObj(res), targets, visited);
                }
            }

            return targets;
        }

        bool RegisterParent(IndirectObject obj, Dictionary<int, Structure.StructParent> targets, HashSet<int> visited) {
            if (obj == null) { return false; }
            // A repeat visit reports true without checking the object again.
            if (visited.Contains(obj.ID)) { return true; }
            visited.Add(obj.ID);

            var parent = new Structure.StructParent(obj, obj);
            // If both keys are present, only the single key is recorded; a later object with the
            // same key number replaces the earlier entry.
            if (parent.StructParentID != null) {
                targets[parent.StructParentID.Num] = parent;

            } else if (parent.StructParentsID != null) {
                targets[parent.StructParentsID.Num] = parent;

            } else {
                return false;
            }
            return true;
        }
    }
}
