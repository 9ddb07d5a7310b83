/*
 * Apart from IsNull, only setters: region coordinates, size and background color.
 */
namespace WebAlvetor.ABCpdf14.Internal {

	interface IProcessingInfo {
		bool IsNull { get; }
		void SetX( double? value );
		void SetY( double? value );
		void SetWidth( double? value );
		void SetHeight( double? value );
		void SetBackgroundColor( string value );
	}

}
