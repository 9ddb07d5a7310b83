/*
 * Holds a region as a reference and its cache, plus an optional reference-counted RegionObj. The
 * Init overloads build the reference from nothing, a rect, a path or another region. Share adopts
 * another region's reference and RegionObj, releasing the current object through OnChange.
 */
namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Auto)]
    internal struct GraphicsRegion
    {
        public RegionRef Ref;
        public RegionV.Cache Cache;
        public RegionObj RegionObj;
        public void Init()
        {
            Ref.Init(ref Cache);
        }
        public void Init(ref GraphicsRegion v)
        {
            Ref.Set(ref Cache, ref v.Ref, ref v.Cache);
            // Takes an extra count on the source's RegionObj, so each struct can later release it
            // on its own.
            if (v.RegionObj != null)
            {
                v.RegionObj.IncRef();
                RegionObj = v.RegionObj;
            }
        }
        public void Init(RectV rect)
        {
            Ref.Init(ref Cache, rect);
        }
        public void Init([In] ref GraphicsPathV path)
        {
            Ref.Init(ref Cache, ref path);
        }
        public void OnChange()
        {
            if (RegionObj != null)
            {
                RegionObj.DecRef();
                RegionObj = null;
            }
        }
        public void Share(ref GraphicsRegion region)
        {
            Ref.Share(ref region.Ref);
            RegionObj shared = region.RegionObj;
            if (shared != null)
            {
                // The count is raised before OnChange releases the current object, so sharing a
                // region with itself keeps the object alive: net count unchanged.
                shared.IncRef();
            }
            OnChange();
            RegionObj = shared;
        }
    }
}
