/*
 * Disposes each non-null array element in index order, and ignores a null array.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	static class DisposeHelper
	{
		public static void DisposeOfArray< T >( T[] list ) where T : class, IDisposable
		{
			if ( list == null )
				return;

			for ( int i = 0 ; i < list.Length ; ++i )
			{
				if ( list[i] != null )
					list[i].Dispose();
			}
		}
	}
}
