/*
 * Names used in authentication: two standard claim type URIs, the plain claim name "name", OAuth
 * 2.0 form field and token type names, and two OpenID Connect endpoint paths.
 */
namespace DRATAREN.Utils
{
    public static class AuthConstants
    {
        /// <summary>
        /// This URI and the one below equal the .NET ClaimTypes.Email and ClaimTypes.NameIdentifier
        /// values, so claims issued under those types match.
        /// </summary>
        public const string ClaimEmail = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress";
        public const string ClaimSubject = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier";
        public const string Name = "name";

        // Token constants
        public const string AccessToken = "access_token";
        public const string RefreshToken = "refresh_token";
        public const string ClientId = "client_id";
        public const string ClientSecret = "client_secret";
        public const string GrandType = "grant_type";
        public const string Token = "token";
        /// <summary>
        /// This path and the one below start with a slash and are relative, so they need a base
        /// address before a request can use them.
        /// </summary>
        public const string RevokeToken = "/protocol/openid-connect/revoke";
        public const string TokenEndpoint = "/protocol/openid-connect/token";
    }
}
