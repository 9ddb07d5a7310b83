/*
 * Tracks PathValueId handles bound to this path: CopyValue binds and records one, Detach drops it,
 * and ValueIs compares a handle's Path with this instance.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.Drawing;

internal sealed class BasicPath : IPath {

	private List<PathValueId> valueIds;

	public BasicPath() {
	}

	public bool ValueIs(PathValueId id) => id.Path == this;

	public void CopyValue(PathValueId id) {
		id.Set(this);

		if (valueIds == null) {
			valueIds = new List<PathValueId>();
		}
		valueIds.Add(id);
	}

	public void Detach(PathValueId id) {
		if (valueIds != null) {
			valueIds.Remove(id);
		}
	}

}
