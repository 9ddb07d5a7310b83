/*
 * Supplies save-preparation callbacks wrapped as ManagedDelegate, each taking two pointer-sized
 * arguments and setting the 32-bit int at the second pointer to 1 only when that pointer is
 * non-zero and the first argument is 0. The instance callback first writes its whole stream into a
 * newly created file at its path and records success in Prepared. The static callback only sets
 * the flag, and XUtils.RenderSave passes it when SaveAppend is set.
 */
using System;
using System.IO;
using System.Security ;
using WebAlvetor.MineVio12.Internal.ManagedResource;

namespace WebAlvetor.MineVio12.Internal {
	internal static partial class XUtils {
		public sealed class RenderPreparer {
			public Boolean Prepared ;
			private Stream mData;
			private String mPath;

			public RenderPreparer( Stream data, String path ) {
				mData = data;
				mPath = path;
			}
			
			public ManagedDelegate PrepareMethod {
				get {
					return new ManagedDelegate( Prepare ) ;
				}
			}
			
			public void Prepare( nint ignored, nint prepared ) {
				if ( prepared == IntPtr.Zero )
					return ;
				if ( ignored.ToInt32() != 0 || mData.Length <= 0 )
					return ;
				using ( FileStream f = new FileStream( mPath, FileMode.Create, FileAccess.Write ) ) {
					// Rewinding makes the copy start at the beginning even if the stream was read
					// or written before; without it only the bytes after the current position
					// would reach the file.
					mData.Position = 0 ;
					FileUtils.StreamToStream( mData, f ) ;
				}
				SafeUtils.Marshal_WriteInt32( prepared, 1 ) ;
				Prepared = true ;
			}
            
			public static ManagedDelegate PrepareAlwaysMethod {
				get {
					return PrepareAlways;
				}
			}
			
			public static void PrepareAlways( nint ignored, nint prepared ) {
				if ( prepared == IntPtr.Zero )
					return ;
				if ( ignored.ToInt32() != 0 )
					return ;
				SafeUtils.Marshal_WriteInt32( prepared, 1 ) ;
			}
		}
	}
}
