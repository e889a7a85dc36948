using System;

namespace CyleNia.MiscSupport
{
    // the signed-on user's session: credentials set by the library's caller, token kept by the logon
    public static class TIUserSession
    {
        public static string UserName { get; set; }
        public static string Password { get; set; }
        public static string Token { get; set; }
        public static DateTime? TokenDateTime { get; set; }  // null until logged on, cleared on disconnect
    }

    public static class ServerFormats
    {
        public static DateTime Now => DateTime.Now;
    }
}
