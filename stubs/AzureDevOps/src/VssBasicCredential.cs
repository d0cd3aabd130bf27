// Stand-in for the Azure DevOps client credential type: a user name and a personal access token,
// sent as HTTP basic authentication by BuildHttpClient.
using System.Net.Http.Headers;
using System.Text;

namespace Microsoft.VisualStudio.Services.Common
{
    public class VssBasicCredential
    {
        public VssBasicCredential(string userName, string password)
        {
            UserName = userName;
            Password = password;
        }

        public string UserName { get; }

        public string Password { get; }

        internal AuthenticationHeaderValue ToHeader()
        {
            var token = Convert.ToBase64String(Encoding.UTF8.GetBytes(UserName + ":" + Password));
            return new AuthenticationHeaderValue("Basic", token);
        }
    }
}
