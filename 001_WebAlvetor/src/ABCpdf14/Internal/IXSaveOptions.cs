using System.Runtime.InteropServices;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf14.Internal
{

	/// <summary>
	/// The XSaveOptions interface.
	/// </summary>
	[Guid("9E26ACFF-DAA4-4970-ADC3-6D7785D3F089")]
	[Category("Component")]
	[Description("IXSaveOptions interface.")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IXSaveOptions
	{
		/// <summary>
		/// Unlike the other interfaces here, this one and the ones below carry no XML comments on
		/// ComFactory.
		/// </summary>
		[Category("Settings")]
		IComFactory ComFactory {
			[Description("The factory for creating objects in the same application domain.")]
			get;
		}

		/// <summary>
		/// True to compact the object table before saving.
		/// </summary>
		/// <remarks>
		/// Can reduce the size of a PDF by eliminating duplicate objects within the document.
		/// This is done by checking if an object has the same dictionary before adding
		/// to the cross-reference table. This can be a slow operation relative to saving
		/// if there are'nt many duplicates but convenient when needed (e.g. if saving to PDF/A).
		/// </remarks>
		[Category("Settings")]
		bool Remap {
			// Remap merges objects with identical dictionaries. It can be slow when there are few
			// duplicates.
			[Description("Whether to reduce size by remapping objects.")]
			get;
			[Description("Whether to reduce size by remapping objects.")]
			set;
		}
		/// <summary>
		/// True to linearise the output if possible (for fast web viewing)
		/// </summary>
		[Category("Settings")]
		bool Linearize {
			[Description("Whether to linearize the output for fast web viewing.")]
			get;
			[Description("Whether to linearize the output for fast web viewing.")]
			set;
		}
		/// <summary>
		/// True to use incremental update when saving if possible - preserves validity of signature fields.
		/// </summary>
		[Category("Settings")]
		bool Incremental {
			// Incremental saving appends changes rather than rewriting the file, which keeps
			// existing signatures valid. It applies only where possible.
			[Description("Whether to use incremental update to preserve the validity of signature fields.")]
			get;
			[Description("Whether to use incremental update to preserve the validity of signature fields.")]
			set;
		}
		/// <summary>
		/// True to update the file version identifier when saving.
		/// </summary>
		[Category("Settings")]
		bool IDUpdate {
			[Description("Whether to update the file version identifier.")]
			get;
			[Description("Whether to update the file version identifier.")]
			set;
		}
		/// <summary>
		/// True to assign a constant file version identifier.
		/// </summary>
		[Category("Settings")]
		bool IDConstant {
			// A constant identifier makes repeated saves produce the same ID, whereas IDUpdate
			// changes it on each save.
			[Description("Whether to assign a constant file version identifier.")]
			get;
			[Description("Whether to assign a constant file version identifier.")]
			set;
		}
		/// <summary>
		/// True to assign (non-ASCII) file identifiers, to ensure MacOS compatibility.
		/// </summary>
		[Category("Settings")]
		bool IDHexadecimal {
			[Description("Whether to assign non-ASCII file identifiers.")]
			get;
			[Description("Whether to assign non-ASCII file identifiers.")]
			set;
		}
		/// <summary>
		/// The file extension to use when the target is given neither as a path nor as a file name.
		/// </summary>
		[Category("Settings")]
		string FileExtension {
			// This is consulted only when the save target has no file extension.
			[Description("The file extension when the target is specified not with a path or a file name.")]
			get;
			[Description("The file extension when the target is specified not with a path or a file name.")]
			set;
		}

		/// <summary>
		/// The path to the template file, if desired.
		/// </summary>
		/// <remarks>
		/// If a template file is supplied PDF will be saved without any operations.
		/// It will only include resource streams of type graphics state, colorspace, pattern and function.
		/// These resources can be referenced by content in the target document by using the names of the
		/// resources in the normal ways. It is best to ensure that the template resources are not being
		/// concurrently referenced by any of the target document content.
		/// </remarks>
		[Category("Settings")]
		string Template {
			// With a template, the PDF is saved with no content operations. Only graphics state,
			// colour space, pattern and function resources are kept, referenced by name.
			[Description("The path to the template file.")]
			get;
			[Description("The path to the template file.")]
			set;
		}
		/// <summary>
		/// The template optimization options.
		/// </summary>
		[Category("Settings")]
		XSaveTemplateData TemplateData {
			// These optimisation options are used together with Template.
			[Description("The template data.")]
			get;
			[Description("The template data.")]
			set;
		}

	}
}
