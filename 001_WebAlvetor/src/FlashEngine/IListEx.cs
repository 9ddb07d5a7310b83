/*
 * Adds a settable Func<T2> factory, NewHiddenDefault, to IList<T>.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine
{
	internal interface IListEx<T,T2> : IList<T>
	{
		Func<T2> NewHiddenDefault
		{
			get; set;
		}
	}
}
