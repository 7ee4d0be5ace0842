// Stand-in for Unity's UnityEngine WWW (real file and HTTP work), AssetBundle and the Android bridge classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
        public void AddField(string name, int value) { AddField(name, value.ToString()); }
    }

    // Done when made: file:// reads the file, http GETs, or POSTs the form.
    public class WWW
    {
        static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        string url;
        public string error;
        public byte[] bytes = new byte[0];

        public WWW(string url) : this(url, null) { }

        /// <summary>
        /// The whole read or request finishes inside the constructor and blocks the caller, whereas
        /// Unity's WWW works in the background and finishes later.
        /// </summary>
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("file://")) { bytes = File.ReadAllBytes(url.Substring(7)); return; }
                HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                using (HttpResponseMessage response = client.Send(request))
                {
                    response.EnsureSuccessStatusCode();
                    MemoryStream body = new MemoryStream();
                    response.Content.ReadAsStream().CopyTo(body);
                    bytes = body.ToArray();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public bool isDone { get { return true; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public AssetBundle assetBundle { get { return error == null ? new AssetBundle(url, bytes) : null; } }
    }

    public class AssetBundle : Object
    {
        public AssetBundle(string url, byte[] data)
        {
            name = url;
            Engine.record("asset bundle " + url + " (" + data.Length + " bytes)");
        }
    }

    public static class AndroidJNI
    {
        /// <summary>
        /// Attaches nothing and always returns 0, the JNI success code, where Unity attaches the
        /// calling thread to the Java VM.
        /// </summary>
        public static int AttachCurrentThread() { return 0; }
    }

    // Reaches the phone stand-in of stubs/Android: Call invokes its method of that name.
    public class AndroidJavaObject : IDisposable
    {
        protected object target;

        public AndroidJavaObject(object target) { this.target = target; }

        public void Call(string methodName, params object[] args)
        {
            target.GetType().GetMethod(methodName).Invoke(target, args);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            if ((string)target == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject(Android.Phone.activity);
            throw new InvalidOperationException("no Java field " + target + "." + fieldName);
        }
    }
}
