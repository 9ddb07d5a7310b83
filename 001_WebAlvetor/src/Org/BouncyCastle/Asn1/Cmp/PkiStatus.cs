/*
 * Six PKI status codes, from Granted at zero to RevocationNotification at five.
 */
namespace WebAlvetor.Org.BouncyCastle.Asn1.Cmp
{
    internal enum PkiStatus
    {
        Granted = 0,
        GrantedWithMods = 1,
        Rejection = 2,
        Waiting = 3,
        RevocationWarning = 4,
        RevocationNotification = 5
    }
}
