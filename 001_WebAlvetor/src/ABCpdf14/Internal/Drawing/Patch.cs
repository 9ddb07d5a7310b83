/*
 * Groups a read-only list reference with two mutable int positions, Index and Pos.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing {
	[StructLayout(LayoutKind.Auto)]
	struct Patch<T> {
		public readonly T List;
		public int Index;
		public int Pos;

		public Patch(T list, int index, int pos) {
			this.List = list;
			this.Index = index;
			this.Pos = pos;
		}
	}
}
