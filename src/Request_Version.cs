using System.Net.Http;
using System.Threading.Tasks;

namespace Advance_Frequency_Generator
{
    /// <summary>
    /// Fetches the published version document from the address in the version_url string.
    /// </summary>
    public class Request_Version
    {
        public async Task<string> Get_version()
        {
            using (var client = new HttpClient())
            {
                return await client.GetStringAsync(Android.App.Application.Context.GetString(Resource.String.version_url));
            }
        }
    }

    public class DTO_Version
    {
        public string VersionNumber { get; set; }
        public string Link { get; set; }
    }
}
