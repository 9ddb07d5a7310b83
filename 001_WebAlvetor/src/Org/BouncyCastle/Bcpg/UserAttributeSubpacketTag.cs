namespace WebAlvetor.Org.BouncyCastle.Bcpg
{
    /**
     * basic type for a user attribute packet.
     */
     internal enum UserAttributeSubpacketTag
    {
        /// <summary>
        /// Image is the only subpacket type listed; other tags fall outside this enum.
        /// </summary>
        ImageAttribute = 1
    }
}
