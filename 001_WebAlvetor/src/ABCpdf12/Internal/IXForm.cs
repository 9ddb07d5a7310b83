namespace WebAlvetor.ABCpdf12.Internal {

	using System;
	using System.ComponentModel;
	using System.Runtime.InteropServices;
	using WebAlvetor.ABCpdf12.Objects;

	/// <include file='IXForm.xml' path='IXForm/Interface/*' />
	[ComVisible(true)]
	[Description("IXForm interface.")]
	[Category("Component")]
	[Guid("C8FD9DBC-A27F-479D-84FA-EC4606CC1F51")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IXForm {

		/// <include file='IXForm.xml' path='IXForm/ComFactory/*' />
		[Category("Settings")]
		IComFactory ComFactory { [Description("The factory for creating objects in the same application domain.")] get; }
		/// <include file='IXForm.xml' path='IXForm/Item/*' />
		[DispId(0)]
		[Category("Settings")]
		Field this[string name] { [Description("Returns a particular field referenced by full name.")] get; }
		/// <include file='IXForm.xml' path='IXForm/Fields/*' />
		[Category("Settings")]
		Fields Fields { [Description("All top level fields in the form.")] get; }
		/// <include file='IXForm.xml' path='IXForm/FormatFields/*' />
		[Category("Settings")]
		bool FormatFields { [Description("Whether values should be formatted before insertion into fields.")] get; [Description("Whether values should be formatted before insertion into fields.")] set; }
		/// <include file='IXForm.xml' path='IXForm/GenerateAppearances/*' />
		[Category("Settings")]
		bool GenerateAppearances { [Description("Whether field appearances should be pre-generated.")] get; [Description("Whether field appearances should be pre-generated.")] set; }
		/// <include file='IXForm.xml' path='IXForm/NeedAppearances/*' />
		[Category("Settings")]
		bool NeedAppearances { [Description("Whether the viewer should automatically regenerate field appearances.")] get; [Description("Whether the viewer should automatically regenerate field appearances.")] set; }
		/// <include file='IXForm.xml' path='IXForm/Stamp/*' />
		[Category("Settings")]
		[Description("Stamp all fields into the document.")]
		void Stamp();
		/// <include file='IXForm.xml' path='IXForm/Refresh/*' />
		[Category("Settings")]
		[Description("Refresh and reload the document fields.")]
		void Refresh();
		/// <include file='IXForm.xml' path='IXForm/MakeFieldsUnique/*' />
		[Category("Settings")]
		[Description("Make fields unique across pages, duplicating fields if necessary.")]
		void MakeFieldsUnique();
		/// <include file='IXForm.xml' path='IXForm/MakeFieldsUnique/*' />
		[Category("Settings")]
		[Description("Make fields unique across pages, duplicating fields if necessary.")]
		void MakeFieldsUnique( string token );

	}

}
