// Stand-in for the engine's UnityEngine.WWWForm: fields encoded as an url-encoded form body.
using System;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly StringBuilder body = new StringBuilder();

        public void AddField(string fieldName, string value) =>
            body.Append(body.Length > 0 ? "&" : "").Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value));

        public byte[] data => Encoding.UTF8.GetBytes(body.ToString());
    }
}
