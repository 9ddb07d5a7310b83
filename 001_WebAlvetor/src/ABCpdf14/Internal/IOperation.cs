/*
 * Describes an operation's optional settings and per-object callbacks, generic over a struct
 * processing-info type. Each optional setting is a Has flag paired with a value getter.
 */
namespace WebAlvetor.ABCpdf14.Internal {

	using System;
	using WebAlvetor.ABCpdf14.Objects;
	using WebAlvetor.ABCpdf14.Operations;
	using WebAlvetor.FlashEngine;
	using static WebAlvetor.FlashEngine.SwfData;

	interface IOperation<ProcessingInfoT> where ProcessingInfoT: struct,IProcessingInfo {

		/// <summary>
		/// Read TimeoutValue only after HasTimeout has been checked.
		/// </summary>
		bool HasTimeout { get; }
		TimeSpan TimeoutValue { get; }
		bool HasContentScaleMode { get; }
		ScaleMode ContentScaleModeValue { get; }
		bool HasContentAlign { get; }
		StageAlign ContentAlignValue { get; }
		Argb? DefaultBackgroundColor { get; }

		bool GetRegion( out double x,out double y,out double width,out double height );
		object OnProcessingObject( IndirectObject value,ProcessingInfoT processingInfo );
		void OnProcessedObject( IndirectObject value,bool processSucceeded,object processState );
		/// <summary>
		/// The template arrives by value, because ProcessingInfoT is a struct.
		/// </summary>
		ProcessingInfoT NewProcessingInfo( ProcessingSourceType value,ProcessingInfoT processingInfoTemplate );

	}

}
