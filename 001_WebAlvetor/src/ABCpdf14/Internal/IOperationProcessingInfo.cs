/*
 * Carries per-step progress details. Every value is read through a property and changed through a
 * matching Set method, and most are nullable so they can stay unset.
 */
namespace WebAlvetor.ABCpdf14.Internal {

	interface IOperationProcessingInfo {
		OperationSourceType SourceType { get; }
		int? PageNumber { get; }
		int? PageCount { get; }
		int? DocNumber { get; }
		int? DocCount { get; }
		double? Width { get; }
		double? Height { get; }
		/// <summary>
		/// Handled is a plain bool and changes only through SetHandled.
		/// </summary>
		bool Handled { get; }
		long? StreamPosition { get; }
		long? StreamLength { get; }
		string Text { get; }
		void SetPageNumber( int? value );
		void SetPageCount( int? value );
		void SetDocNumber( int? value );
		void SetDocCount( int? value );
		void SetWidth( double? value );
		void SetHeight( double? value );
		void SetHandled( bool value );
		void SetStreamPosition( long? value );
		void SetStreamLength( long? value );
		void SetText( string value );
	}

}
