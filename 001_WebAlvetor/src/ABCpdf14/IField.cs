using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal {
	/// <summary>
	/// The COM view of a form field (Field and Signature implement it explicitly). The signing
	/// members are served by Signature; a plain Field refuses them.
	/// </summary>
	[ComVisible(true)]
	public interface IField {
		IComFactory ComFactory { get; }
		string Type { get; }
		object Options { get; }
		int Page { get; }
		int ValidationPolicy { get; set; }
		object GetCertificates();
		void Sign(object pathOrData, string password);
		void Commit();
		string Location { get; set; }
		string Reason { get; set; }
		string Signer { get; set; }
		string TimestampServiceUrl { get; set; }
		DateTime SigningUtcTime { get; set; }
		bool IsModified { get; }
		bool IsTrusted { get; }
		bool IsTimeValid { get; }
		bool Validate(object certificates);
	}

	/// <summary>
	/// The COM view of the field collection, indexed by name or by number.
	/// </summary>
	[ComVisible(true)]
	public interface IFields {
		IComFactory ComFactory { get; }
		IField this[object key] { get; }
		IEnumerator GetEnumerator();
	}
}
