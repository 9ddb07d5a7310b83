using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
namespace WebAlvetor.ABCpdf12.Internal
{
	/// <summary>
	/// IXSaveOptions interface.
	/// </summary>
	[Description("IXSaveOptions interface.")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("9E26ACFF-DAA4-4970-ADC3-6D7785D3F089")]
	[Category("Component")]
	public interface IXSaveOptions
	{
		/// <summary>
		/// The factory for creating objects in the same application domain.
		/// </summary>
		[Category("Settings")]
		IComFactory ComFactory
		{
			// Read-only, as on the other interfaces.
			[Description("The factory for creating objects in the same application domain.")]
			get;
		}
		/// <summary>
		/// Whether to reduce size by remapping objects.
		/// </summary>
		[Category("Settings")]
		bool Remap
		{
			[Description("Whether to reduce size by remapping objects.")]
			get;
			[Description("Whether to reduce size by remapping objects.")]
			set;
		}
		/// <summary>
		/// Whether to linearize the output for fast web viewing.
		/// </summary>
		[Category("Settings")]
		bool Linearize
		{
			[Description("Whether to linearize the output for fast web viewing.")]
			get;
			[Description("Whether to linearize the output for fast web viewing.")]
			set;
		}
		/// <summary>
		/// Whether to use incremental update to preserve the validity of signature fields.
		/// </summary>
		[Category("Settings")]
		bool Incremental
		{
			// Incremental saving appends changes rather than rewriting the file, which keeps
			// earlier signed bytes intact.
			[Description("Whether to use incremental update to preserve the validity of signature fields.")]
			get;
			[Description("Whether to use incremental update to preserve the validity of signature fields.")]
			set;
		}
		/// <summary>
		/// Whether to update the file version identifier.
		/// </summary>
		[Category("Settings")]
		bool IDUpdate
		{
			[Description("Whether to update the file version identifier.")]
			get;
			[Description("Whether to update the file version identifier.")]
			set;
		}
		/// <summary>
		/// Whether to assign a constant file version identifier.
		/// </summary>
		[Category("Settings")]
		bool IDConstant
		{
			// A constant identifier makes repeated saves of the same content produce the same ID,
			// unlike IDUpdate, which refreshes it.
			[Description("Whether to assign a constant file version identifier.")]
			get;
			[Description("Whether to assign a constant file version identifier.")]
			set;
		}
		/// <summary>
		/// Whether to assign non-ASCII file identifiers.
		/// </summary>
		[Category("Settings")]
		bool IDHexadecimal
		{
			[Description("Whether to assign non-ASCII file identifiers.")]
			get;
			[Description("Whether to assign non-ASCII file identifiers.")]
			set;
		}
		/// <summary>
		/// The file extension when the target is specified not with a path or a file name.
		/// </summary>
		[Category("Settings")]
		string FileExtension
		{
			// Used only when the save target gives neither a path nor a file name from which an
			// extension could be taken.
			[Description("The file extension when the target is specified not with a path or a file name.")]
			get;
			[Description("The file extension when the target is specified not with a path or a file name.")]
			set;
		}
		/// <summary>
		/// The path to the template file.
		/// </summary>
		[Category("Settings")]
		string Template
		{
			[Description("The path to the template file.")]
			get;
			[Description("The path to the template file.")]
			set;
		}
		/// <summary>
		/// The template data.
		/// </summary>
		[Category("Settings")]
		XSaveTemplateData TemplateData
		{
			// Sits alongside Template, which names a template file by path instead of supplying
			// its data.
			[Description("The template data.")]
			get;
			[Description("The template data.")]
			set;
		}
	}
}
