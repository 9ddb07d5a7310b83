namespace WebAlvetor.Org.BouncyCastle.Bcpg
{
    /**
    * basic tags for compression algorithms.
    */
     internal enum CompressionAlgorithmTag
    {
        /// <summary>
        /// The values are OpenPGP algorithm numbers written to the stream, so they must not be
        /// renumbered.
        /// </summary>
        Uncompressed = 0,    //  Uncompressed
        Zip = 1,    // ZIP
        ZLib = 2,    // ZLIB
        BZip2 = 3,    //BZ2
    }
}
