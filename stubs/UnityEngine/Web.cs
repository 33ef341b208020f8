// Stand-in for the Unity engine (UnityEngine): WWW/WWWForm over HttpClient and JsonUtility over Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    /// <summary>A GET (or a POST of a form) started at once in the background; never throws.</summary>
    public class WWW
    {
        /// <summary>
        /// Every request gives up after five seconds, a limit that Unity's WWW does not set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        volatile bool mDone;
        string mText = "", mError;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            Task.Run(async () =>
            {
                try
                {
                    using HttpResponseMessage response = form == null
                        ? await client.GetAsync(url)
                        : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    string body = await response.Content.ReadAsStringAsync();
                    if (response.IsSuccessStatusCode) mText = body;
                    else mError = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e) { mError = e.Message; }
                finally { mDone = true; }
            });
        }

        public bool isDone => mDone;
        public string text => mDone ? mText : "";
        public string error => mDone ? mError : null;
    }

    /// <summary>Like Unity's JsonUtility: only public fields are written and read.</summary>
    public static class JsonUtility
    {
        sealed class PublicFields : DefaultContractResolver
        {
            /// <summary>
            /// Private fields marked SerializeField are left out here, though Unity's JsonUtility
            /// writes and reads them.
            /// </summary>
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                objectType.GetFields(BindingFlags.Instance | BindingFlags.Public)
                    .Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false)).Cast<MemberInfo>().ToList();
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new PublicFields() };

        public static string ToJson(object obj) => obj == null ? "" : JsonConvert.SerializeObject(obj, settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
        public static object FromJson(string json, Type type) => JsonConvert.DeserializeObject(json, type, settings);
    }
}
