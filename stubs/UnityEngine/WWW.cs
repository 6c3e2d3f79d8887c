// Stand-in for the Unity engine: WWW posts a form's fields to an address, handed on to HttpClient.
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();

		public void AddField(string a_strFieldName, string a_strValue)
		{
			_fields.Add(new KeyValuePair<string, string>(a_strFieldName, a_strValue));
		}
	}

	public class WWW
	{
		private static readonly HttpClient s_client = new HttpClient();

		// the request goes on in the background, as in the engine
		public WWW(string a_strUrl, WWWForm a_form)
		{
			// Failures are dropped here; Unity's WWW keeps them in error.
			s_client.PostAsync(a_strUrl, new FormUrlEncodedContent(a_form._fields));
		}
	}
}
