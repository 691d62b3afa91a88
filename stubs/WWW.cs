// Stands in for the legacy UnityEngine.WWW: a real HTTP GET through HttpClient (with the proxy named in
// HTTP_PROXY); a coroutine that yields it resumes once isDone.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		readonly Task pTask;
		byte[] pBytes;
		string pError;

		public WWW(string url)
		{
			pTask = EngineHost.Online ? mGet(url) : mOffline();
		}

		async Task mGet(string aUrl)
		{
			try
			{
				using (HttpClient client = new HttpClient(mHandler()))
				using (HttpResponseMessage r = await client.GetAsync(aUrl).ConfigureAwait(false))
				{
					pBytes = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!r.IsSuccessStatusCode) pError = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				pBytes = new byte[0];
				pError = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		Task mOffline()
		{
			pBytes = new byte[0];
			pError = "Cannot resolve destination host";	// the phone has no connection
			return Task.CompletedTask;
		}

		// the proxy is read per request, so a change of HTTP_PROXY takes effect at once
		static HttpClientHandler mHandler()
		{
			string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy");
			var h = new HttpClientHandler();
			if (string.IsNullOrEmpty(proxy)) h.UseProxy = false;
			else { h.Proxy = new WebProxy(proxy); h.UseProxy = true; }
			return h;
		}

		public bool isDone => pTask.IsCompleted;

		// null while downloading or on success
		public string error => isDone ? pError : null;
		public byte[] bytes => isDone ? pBytes : new byte[0];
	}
}
