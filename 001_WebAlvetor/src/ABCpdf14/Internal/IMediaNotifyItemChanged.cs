/*
 * Contract for being told that a collection has changed, with the collection itself passed in.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal {

internal interface IMediaNotifyItemChanged<T>
{
	void ItemChanged(ICollection<T> coll);
}

}
