/*
 * Exposes one COM-visible factory whose IComFactory methods each return a new object of one of
 * nine kinds, such as a document, image or transform. Active records that any of these methods has
 * been called.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;

namespace WebAlvetor.ABCpdf14.Internal
{
	[Guid("22AEBF8A-397D-4D7C-9193-C94A622A4F95"), ProgId("ABCpdf14.ComFactory"), ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None), ComDefaultInterface(typeof(IComFactory))]
	public sealed class ComFactory : IComFactory
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
#pragma warning disable IDE1006 // Naming Styles
		bool _active;
#pragma warning restore IDE1006

		private ComFactory()
		{
		}
		/// <summary>
		/// The constructor is private, so other code reaches the factory through this static
		/// instance.
		/// </summary>
		internal readonly static ComFactory Instance = new ComFactory();
		internal bool Active
		{
			get { return _active; }
		}
		/// <summary>
		/// Only true is ever passed here, so Active stays true after the first Create call and
		/// never resets.
		/// </summary>
		private void SetActive(bool active) { _active = active; }
		IDoc IComFactory.CreateDoc()
		{
			SetActive(true);
			return new Doc();
		}
		IXImage IComFactory.CreateImage()
		{
			SetActive(true);
			return new XImage();
		}
		IXColor IComFactory.CreateXColor()
		{
			SetActive(true);
			return new XColor();
		}
		IXPoint IComFactory.CreateXPoint()
		{
			SetActive(true);
			return new XPoint();
		}
		IXRect IComFactory.CreateXRect()
		{
			SetActive(true);
			return new XRect();
		}
		IXSaveTemplateData IComFactory.CreateXSaveTemplateData()
		{
			SetActive(true);
			return new XSaveTemplateData();
		}
		IXSettings IComFactory.CreateXSettings()
		{
			SetActive(true);
			return new XSettings();
		}
		IXTextStyle IComFactory.CreateXTextStyle()
		{
			SetActive(true);
			return new XTextStyle();
		}
		IXTransform IComFactory.CreateXTransform()
		{
			SetActive(true);
			return new XTransform();
		}
	}
}
