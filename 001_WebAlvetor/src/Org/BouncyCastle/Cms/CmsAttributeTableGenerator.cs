using System.Collections;

using WebAlvetor.Org.BouncyCastle.Asn1.Cms;

namespace WebAlvetor.Org.BouncyCastle.Cms
{
	/// <remarks>
	/// Interface for table generators.
	/// </remarks>
	 internal interface CmsAttributeTableGenerator
	{
        /// <summary>
        /// Return a table of attributes suitable for inclusion in an attribute block correspionding to the tag AuthenticatedAttributes in
        /// signed data.
        /// </summary>
		/// <remarks>
		/// This method is called with the follwing keys in the passed in Hashtable:
		/// 
		/// <ul>
		/// <li>CmsAttributeTableParameter.CONTENT_TYPE - the content type of the encapsulated data</li>
		/// <li>CmsAttributeTableParameter.DIGEST - the calculated hash value of the encapsulated data</li>
		/// <li>CmsAttributeTableParameter.SIGNATURE - the encrypted digest of the encapsulated data</li>
		/// <li>CmsAttributeTableParameter.DIGEST_ALGORITHM_IDENTIFIER - the algorithm AlgorithmIdentifier used to produce the hash of the data</li>
		/// 
		/// </ul>
		/// </remarks>
		/// <returns>An AttributeTable, null if no table is to be generated.</returns>
		WebAlvetor.Org.BouncyCastle.Asn1.Cms.AttributeTable GetAttributes(IDictionary parameters);
	}
}
