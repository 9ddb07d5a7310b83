using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf11.Operations {
	/// <summary>
	/// Form operations.
	/// </summary>
	public sealed class FormOperation {
        #region Constructors
		private FormOperation() {}
        #endregion
		#region NoDocs

        /// <summary>
        /// Create a FormOperation object attached to a Doc object.
        /// </summary>
		public FormOperation(Doc doc) {
			_doc = doc;
		}
		#endregion
		#region DocumentTimestampMethods
        /// <summary>
        /// Add a document timestamp field (ETSI X.232104/EN 319 142) to a document, 
        /// using the default digest algorithm, with the given signing object and 
        /// signature length.
        /// </summary>
        public Signature AddDocumentTimestamp(Signature.SigningDelegate signer, int size) {
            // Delegates with the default digest algorithm OID.
            return AddDocumentTimestamp(signer, new System.Security.Cryptography.Oid(am.bkj(1513018282)), size);
        }
        /// <summary>
        /// Add a document timestamp field (ETSI X.232104/EN 319 142) to a document, 
        /// using the given signing object, digest algorithm and signature length.
        /// </summary>
        public Signature AddDocumentTimestamp(Signature.SigningDelegate signer, System.Security.Cryptography.Oid digestAlgorithmOid, 
            int reserveSize) {

            // A null argument is reported as NullReferenceException, not ArgumentNullException.
            if (signer == null)
                throw new NullReferenceException("Signing object cannot be null.");
            if (digestAlgorithmOid == null)
                throw new NullReferenceException("Digest algorithm OID cannot be null.");
            
            // The field is created before signing, so a failure in Timestamp still leaves the
            // field in the form.
            Signature signatureField = _doc.Form.AddDocTimestamp();
            signatureField.CustomSigner = signer;
            // The signer is attached first because Timestamp is what calls it.
            signatureField.Timestamp(digestAlgorithmOid, reserveSize);
            return signatureField;
        }
        /// <summary>
        /// Create a document timestamp field (ETSI X.232104/EN 319 142) in a document, 
        /// using the given RFC3161 timestamping webserver and signature length. 
        /// The server must be accessible from the machine running this code.
        /// </summary>
        public Signature AddDocumentTimestamp(Uri uri, int size) {
            return AddDocumentTimestamp(uri, new System.Security.Cryptography.Oid(am.bkj(1513018282)), size);
        }
        /// <summary>
        /// Create a document timestamp field (ETSI X.232104/EN 319 142) to a document, 
        /// using the given RFC3161 timestamping webserver and signature length. 
        /// The server must be accessible from the machine running this code.
        /// </summary>
        public Signature AddDocumentTimestamp(Uri uri, 
            System.Security.Cryptography.Oid digestAlgorithmOid, int reserveSize) {

            if (uri == null)
                throw new NullReferenceException("Uri cannot be null.");
            if (digestAlgorithmOid == null)
                throw new NullReferenceException("Digest algorithm OID cannot be null.");

            Signature signatureField = _doc.Form.AddDocTimestamp();
            signatureField.TimestampServiceUrl = uri;
            // This overload passes reserveSize, so the requested size is forwarded.
            signatureField.Timestamp(digestAlgorithmOid, reserveSize);
            return signatureField;
        }
        /// <summary>
        /// Post sign Long Term Validation - an HTTP server with RFC3161 timestamping service with which to create LTV. 
        /// Optional, not required if the CMS already contains an RFC3161 timestamp.
        /// </summary>
        public void AddLongTermValidation(Signature signature, Uri tsaUri) {
            AddLongTermValidation(signature, tsaUri, new System.Security.Cryptography.Oid(am.bkj(1513018282)));
        }
        /// <summary>
        /// Post sign Long Term Validation - an HTTP server with RFC3161 timestamping service with which to create LTV. 
        /// Optional, not required if the CMS already contains an RFC3161 timestamp.
        /// </summary>
        public void AddLongTermValidation(Signature signature, Uri tsaUri, 
            System.Security.Cryptography.Oid digestAlgorithm) {

            // This sets the signature's timestamp URL, which may also be null, before the LTV data
            // is added.
            signature.TimestampServiceUrl = tsaUri;
            signature.AddLTV(digestAlgorithm);
        }
		#endregion

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly Doc _doc;
	}
}
