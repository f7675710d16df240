using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using UnityEngine;

/// <summary>
/// HTTP GET requests (the parameters go in the URL). The reply arrives on the main thread during a
/// later frame: a string for TEXT, a Texture2D for IMAGE, or null when the request fails (no
/// answer, an error status, or an image that doesn't decode). A cancelled request calls nothing.
/// </summary>
public static class BGHttpRequest
{
	public enum RequestType
	{
		TEXT,
		IMAGE
	}

	private class Request
	{
		public HttpRequestCallBack callback;
		public BGIRequestResult target;
		public RequestType type;
		public int tag;
		public CancellationTokenSource cancel;
	}

	// The frame hook that hands finished requests to their callers.
	private class Pump : MonoBehaviour
	{
		void Update()
		{
			deliver();
		}
	}

	private static readonly HttpClient client = new HttpClient();
	private static readonly Dictionary<int, Request> requests = new Dictionary<int, Request>();
	private static readonly ConcurrentQueue<KeyValuePair<int, byte[]>> finished = new ConcurrentQueue<KeyValuePair<int, byte[]>>();
	private static int lastId = 0;
	private static Pump pump;

	/// <summary>
	/// The last two flags are accepted as the callers pass them and have no effect here.
	/// </summary>
	public static int simpleRequest(HttpRequestCallBack callback, RequestType type, string url, bool useCache = false, bool saveCache = false)
	{
		Request r = new Request();
		r.callback = callback;
		r.type = type;
		return start(r, url, 20f);
	}

	public static int newRequest(BGIRequestResult target, RequestType type, string url, int tag, float timeout = 20f, bool useCache = false, bool saveCache = false)
	{
		Request r = new Request();
		r.target = target;
		r.type = type;
		r.tag = tag;
		return start(r, url, timeout);
	}

	public static void cancelRequest(int id)
	{
		Request r;
		if (requests.TryGetValue(id, out r)) {
			requests.Remove(id);
			r.cancel.Cancel();
		}
	}

	private static int start(Request r, string url, float timeout)
	{
		if (pump == null) {
			// A new pump means a new world (the old one was torn down), so the old world's requests go.
			requests.Clear();
			GameObject go = new GameObject("BGHttpRequest");
			UnityEngine.Object.DontDestroyOnLoad(go);
			pump = go.AddComponent<Pump>();
		}
		int id = ++lastId;
		r.cancel = new CancellationTokenSource(TimeSpan.FromSeconds(timeout));
		requests[id] = r;
		CancellationToken token = r.cancel.Token;
		System.Threading.Tasks.Task.Run(async () => {
			byte[] body = null;
			try {
				using (HttpResponseMessage res = await client.GetAsync(url, token)) {
					if (res.IsSuccessStatusCode) {
						body = await res.Content.ReadAsByteArrayAsync(token);
					}
				}
			} catch (Exception e) {
				Debug.LogWarning("BGHttpRequest " + url + ": " + e.Message);
			}
			finished.Enqueue(new KeyValuePair<int, byte[]>(id, body));
		});
		return id;
	}

	private static void deliver()
	{
		KeyValuePair<int, byte[]> done;
		while (finished.TryDequeue(out done)) {
			Request r;
			if (!requests.TryGetValue(done.Key, out r)) {
				continue;
			}
			requests.Remove(done.Key);
			object result = null;
			if (done.Value != null) {
				if (r.type == RequestType.TEXT) {
					result = System.Text.Encoding.UTF8.GetString(done.Value);
				} else {
					Texture2D tex = new Texture2D(2, 2, TextureFormat.RGB24, false);
					if (tex.LoadImage(done.Value)) {
						result = tex;
					}
				}
			}
			try {
				if (r.target != null) {
					if (result == null) {
						r.target.requestFail(r.tag);
					} else if (r.type == RequestType.TEXT) {
						r.target.requestSuccessed((string)result, r.tag);
					} else {
						r.target.requestSuccessedTexture((Texture)result, r.tag);
					}
				} else if (r.callback != null) {
					r.callback(result);
				}
			} catch (Exception e) {
				Debug.LogError(e.ToString());
			}
		}
	}
}
