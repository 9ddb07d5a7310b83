using System.Collections.Generic;

namespace messenger_6.Common
{
    /// <summary>
    /// The signed-in user's profile and the choices of this session, filled by the login
    /// repository from the userSingle query and by the send settings.
    /// </summary>
    public static class User
    {
        public static int Id { get; set; }
        public static string Name { get; set; }
        public static string Brand { get; set; }
        public static string Email { get; set; }
        public static List<string> Emails { get; set; } = new();
        public static string FaxQuality { get; set; }
        public static string ReferenceId { get; set; }
        public static string RecoveryFaxNumber { get; set; }
        public static string DateFormat { get; set; }
        public static string TimeFormat { get; set; }
        public static string TimeZone { get; set; }
        public static bool IsDS { get; set; }
        public static string SovereignRegion { get; set; }
        public static string ProxyUrl { get; set; }
        public static bool IsSSOLogin { get; set; }
        public static bool IsSendFaxEnabled { get; set; }
        public static bool IsInBoundServiceEnable { get; set; }
        public static bool IsOutBoundServiceEnable { get; set; }
        public static bool IsInboundFaxingServiceHasEntries { get; set; }
        public static bool IsOutboundFaxingServiceHasEntries { get; set; }
        public static List<messenger_6.Model.Service> InboundServiceKeys { get; set; } = new();
        public static messenger_6.Model.Service OutboundServiceKey { get; set; }
    }

    /// <summary>
    /// What the user signed in with; the repositories sign in again with it when the token
    /// expires (or, after a single sign-on, refresh the token for up to 8 hours).
    /// </summary>
    public static class UserCredentials
    {
        public static string UserName { get; set; }
        public static string Password { get; set; }
        public static bool IsSSOLogin { get; set; }
        public static DateTime LogInTime { get; set; }
    }

    /// <summary>
    /// The bearer token of the current session.
    /// </summary>
    public static class Credentials
    {
        private static string token;

        public static void SetToken(string value)
        {
            token = value;
        }

        public static string GetToken()
        {
            return token;
        }
    }
}
