/*
 * Shared HTTP helper for the tests: the back end answers most calls with a JSON string whose
 * content is itself JSON, so each call reads the body and parses the inner document. The constants
 * mirror RespneCode values.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace OKPlatform.Tests
{
    /// <summary>
    /// Talks HTTP to the back end on 127.0.0.1:8080. Most answers are JSON inside a JSON string.
    /// </summary>
    internal static class Api
    {
        public const int OK = 0, ERROR = 1, NoData = 3, NOT_VALID_TOKEN = 4, REQUEST_LIMIT = 5;

        public static readonly HttpClient Client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:8080/") };

        public static async Task<JsonElement> Get(string path)
        {
            return Inner(await Client.GetStringAsync(path));
        }

        public static async Task<JsonElement> Post(string path, string json)
        {
            // Unlike Get, the status code is not checked, so an error answer is still parsed.
            HttpResponseMessage response = await Client.PostAsync(path, new StringContent(json, Encoding.UTF8, "application/json"));
            return Inner(await response.Content.ReadAsStringAsync());
        }

        public static int Code(JsonElement answer)
        {
            return answer.GetProperty("code").GetInt32();
        }

        /// <summary>
        /// Reads one int property per array element; name defaults to id, and Address and product
        /// rows need Id.
        /// </summary>
        public static int[] Ids(JsonElement array, string name = "id")
        {
            return array.EnumerateArray().Select(e => e.GetProperty(name).GetInt32()).ToArray();
        }

        private static JsonElement Inner(string body)
        {
            // Unwraps twice: a body "{\"code\":0}" first deserializes to the string {"code":0},
            // which is then parsed; a body that is not a JSON string throws JsonException.
            return JsonDocument.Parse(JsonSerializer.Deserialize<string>(body)).RootElement;
        }
    }
}
