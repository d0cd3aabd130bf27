/*
 * String keys of the kind the session services take; SessionId and MainWindow use the prefixed
 * forms x-session-id and x-main-window, while every other value equals its constant name.
 */
namespace DRATAREN.Utils
{
    public static class SessionKeys
    {
        public const string LimitDto = "LimitDto";
        public const string User = "User";
        public const string SessionId = "x-session-id";
        public const string MainWindow = "x-main-window";
        public const string Theme = "Theme";
        public const string CalcInput = "CalcInput";
        public const string RedirectFrontendUrl = "RedirectFrontendUrl";
        public const string CalcOutput = "CalcOutput";
        public const string AccessoryUpdates = "AccessoryUpdates";
        public const string UserCulture = "UserCulture";
    }
}
