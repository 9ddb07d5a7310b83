/*
 * Picks one comparer per element type when the generic class is first used and hands it out
 * through Default. Exact primitive types get a dedicated non-generic comparer. An enum, whose type
 * code is that of its underlying integer, gets the generic variant for that size.
 */
using System;
using System.Diagnostics;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
	abstract class CyclicComparer< T > : ICyclicComparer< T > where T : struct, IConvertible
	{
		/// <summary>
		/// This is built by the static initializer, so an unsupported T fails the first time the
		/// type is touched, and the failure surfaces as a TypeInitializationException.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		static CyclicComparer< T > defaultComparer = CreateDefault();

		static CyclicComparer< T > CreateDefault()
		{
			switch ( Type.GetTypeCode( typeof( T ) ) )
			{
				case TypeCode.Char:
					// The five narrow type codes share SmallCyclicComparer<T> for enums, while
					// each of the four wider codes has its own generic variant.
					return typeof( T ) == typeof( char ) ? (CyclicComparer< T >)(object)new CharCyclicComparer() : new SmallCyclicComparer< T >();
				case TypeCode.SByte:
					return typeof( T ) == typeof( sbyte ) ? (CyclicComparer< T >)(object)new SByteCyclicComparer() : new SmallCyclicComparer< T >();
				case TypeCode.Byte:
					return typeof( T ) == typeof( byte ) ? (CyclicComparer< T >)(object)new ByteCyclicComparer() : new SmallCyclicComparer< T >();
				case TypeCode.Int16:
					return typeof( T ) == typeof( short ) ? (CyclicComparer< T >)(object)new Int16CyclicComparer() : new SmallCyclicComparer< T >();
				case TypeCode.UInt16:
					return typeof( T ) == typeof( ushort ) ? (CyclicComparer< T >)(object)new UInt16CyclicComparer() : new SmallCyclicComparer< T >();
				case TypeCode.Int32:
					return typeof( T ) == typeof( int ) ? (CyclicComparer< T >)(object)new Int32CyclicComparer() : new Int32CyclicComparer< T >();
				case TypeCode.UInt32:
					return typeof( T ) == typeof( uint ) ? (CyclicComparer< T >)(object)new UInt32CyclicComparer() : new UInt32CyclicComparer< T >();
				case TypeCode.Int64:
					return typeof( T ) == typeof( long ) ? (CyclicComparer< T >)(object)new Int64CyclicComparer() : new Int64CyclicComparer< T >();
				case TypeCode.UInt64:
					return typeof( T ) == typeof( ulong ) ? (CyclicComparer< T >)(object)new UInt64CyclicComparer() : new UInt64CyclicComparer< T >();
				default:
					throw new NotSupportedException( am.bkj( 1512868640 ) + typeof( T ).ToString() + am.bkj( 1512971238 ) );
			}
		}

		public static CyclicComparer< T > Default
		{
			get
			{
				return defaultComparer;
			}
		}

		protected CyclicComparer()
		{
		}

		public abstract int Compare( T v0, T v1 );
		/// <summary>
		/// CyclicSet reads the size of this result: 0 means equal, -1 means v1 is the value right
		/// after v0, 1 means v0 is the value right after v1, and a larger magnitude means there is
		/// a gap between them.
		/// </summary>
		public abstract int CompareAdjacent( T v0, T v1 );
		public abstract int Subtract( T v0, T v1 );
		public abstract T Add( T v, int diff );
	}
}
