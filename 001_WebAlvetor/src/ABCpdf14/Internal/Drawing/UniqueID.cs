/*
 * Identifies a resource either by a name or by an id, dynasty and generation triple, with value
 * equality over all four fields and a hash that matches it.
 */
namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    using WebAlvetor.ABCpdf14.Internal;

    // generic unique id

    internal class UniqueID
    {
        public UniqueID(string name)
        {
            this.Name = name;
        }

        public UniqueID(int id, int dyn, int gen)
        {
            this.ID = id;
            this.Dynasty = dyn;
            this.Generation = gen;
        }

        public override bool Equals(object obj)
        {
            UniqueID obj_ = obj as UniqueID;
            // Each constructor leaves the other form's fields at 0 or null, so a named id differs
            // from a numeric one whenever the name is not null; Name is compared with ordinal
            // string equality.
            return obj_ != null &&
                this.ID == obj_.ID && this.Dynasty == obj_.Dynasty && this.Generation == obj_.Generation &&
                this.Name == obj_.Name;
        }

        public override int GetHashCode()
        {
            int hash = 0;
            NumAlgorithm.CombineHash(ref hash, ID.GetHashCode());
            NumAlgorithm.CombineHash(ref hash, Dynasty.GetHashCode());
            NumAlgorithm.CombineHash(ref hash, Generation.GetHashCode());

            // A null Name adds nothing to the hash, so equal objects still hash alike; changing
            // any field after the object is used as a dictionary key changes its hash.
            if (Name != null)
            {
                NumAlgorithm.CombineHash(ref hash, Name.GetHashCode());
            }

            return hash;
        }

        public int ID;
        public int Dynasty;
        public int Generation;
        public string Name;
    }
}
