/*
 * Holds a new Guid, local creation time and a counter starting at one.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal.Drawing {
	internal class LogRef {
		public Guid ID = Guid.NewGuid();
		public DateTime Birth = DateTime.Now;
		public int Counter = 1;

		public LogRef() {
		}
	}
}
