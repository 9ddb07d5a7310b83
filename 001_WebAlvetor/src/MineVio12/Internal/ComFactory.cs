/*
 * Lets COM clients create the library's objects: each IComFactory method returns a new, separate
 * instance of one type, and nothing is kept between calls. The members are explicit interface
 * implementations, so they are reachable only through an IComFactory reference.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.MineVio12.Internal
{
	[ComVisible (true)]
	[ProgId ("MineVio12.ComFactory")]
	[ComDefaultInterface (typeof (IComFactory))]
	[ClassInterface (ClassInterfaceType.None)]
	[Guid ("22AEBF8A-397D-4D7C-9193-C94A622A4F95")]
	public sealed class ComFactory : IComFactory { // sealed
		ComFactory () { }
		/// <summary>
		/// The private constructor keeps other code from calling new ComFactory(); code in this
		/// assembly uses this shared instance.
		/// </summary>
		internal static readonly ComFactory Instance = new ComFactory ();
		#region IComFactory Members
		IDoc IComFactory.CreateDoc ()
		{
			return new Doc ();
		}
		IXImage IComFactory.CreateImage ()
		{
			return new XImage ();
		}
		IXColor IComFactory.CreateXColor ()
		{
			return new XColor ();
		}
		IXPoint IComFactory.CreateXPoint ()
		{
			return new XPoint ();
		}
		IXRect IComFactory.CreateXRect ()
		{
			return new XRect ();
		}
		IXSaveTemplateData IComFactory.CreateXSaveTemplateData ()
		{
			return new XSaveTemplateData ();
		}
		IXSettings IComFactory.CreateXSettings ()
		{
			return new XSettings ();
		}
		IXTextStyle IComFactory.CreateXTextStyle ()
		{
			return new XTextStyle ();
		}
		IXTransform IComFactory.CreateXTransform ()
		{
			return new XTransform ();
		}
		#endregion
	}
}
