namespace WebAlvetor.ABCpdf14.Internal.Drawing {
	/// <summary>
	/// <para>
	/// A GDI+ emulation implemented for ABCpdf purposes. This in no way reproduces the functionality of GDI+, is not as stable, and is not as accurate. Among other things, a BrushV is an object that can fill a drawing path with a color, texture or gradient.
	/// </para>
	/// </summary>
	internal class BrushV {
		/// <summary>
		/// <para>
		/// A GDI+ emulation implemented for ABCpdf purposes. This in no way reproduces the functionality of GDI+, is not as stable, and is not as accurate. See the members of this class for details.
		/// </para>
		/// </summary>
		public BrushV() {
		}
		/// <summary>
		/// <para>
		/// A GDI+ emulation implemented for ABCpdf purposes. This in no way reproduces the functionality of GDI+, is not as stable, and is not as accurate. See the members of this class for details.
		/// </para>
		/// </summary>
		public virtual bool IsVisible(IColorSystem csystem) {
			// The base brush always counts as visible, whatever colour system is given.
			return true;
		}
		/// <summary>
		/// The concrete kind is found by testing each known brush type in turn, and a fresh
		/// instance of that exact kind receives the copy.
		/// </summary>
		public BrushV Clone() {
			SolidBrushV s=this as SolidBrushV;
			if(s!=null) {
				SolidBrushV copy=new SolidBrushV();
				s.CopyTo(copy);
				return copy;
			}
			HatchBrushV h=this as HatchBrushV;
			if(h!=null) {
				HatchBrushV copy=new HatchBrushV();
				h.CopyTo(copy);
				return copy;
			}
			TextureBrushV t=this as TextureBrushV;
			if(t!=null) {
				TextureBrushV copy=new TextureBrushV();
				t.CopyTo(copy);
				return copy;
			}
			LinearGradBrushV l=this as LinearGradBrushV;
			if(l!=null) {
				LinearGradBrushV copy=new LinearGradBrushV();
				l.CopyTo(copy);
				return copy;
			}
			PathGradBrushV p=this as PathGradBrushV;
			if(p!=null) {
				PathGradBrushV copy=new PathGradBrushV();
				p.CopyTo(copy);
				return copy;
			}
			// A plain BrushV or any kind not listed above cannot be copied and throws instead of
			// returning a partial copy.
			throw new System.NotSupportedException();
		}
	}
}
