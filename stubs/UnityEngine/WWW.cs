// Part of the Unity engine stand-in: WWW doing real HTTP (and file:// reads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		internal static int s_open;
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { AutomaticDecompression = System.Net.DecompressionMethods.All });

		readonly string m_url;
		readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		volatile bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;
		Dictionary<string, string> m_headers = new Dictionary<string, string>();
		AssetBundle m_bundle;

		public WWW(string url) : this(url, null, (IDictionary)null)
		{
		}

		public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, (IDictionary)headers)
		{
		}

		WWW(string url, byte[] postData, IDictionary headers)
		{
			m_url = url;
			Interlocked.Increment(ref s_open);
			Task.Run(() => Run(postData, headers));
		}

		/// <summary>
		/// The version is ignored and nothing is cached in this stub: each call downloads again,
		/// unlike Unity, which reuses a cached bundle of the same URL and version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		async Task Run(byte[] postData, IDictionary headers)
		{
			try
			{
				if (m_url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) || m_url.StartsWith("jar:", StringComparison.OrdinalIgnoreCase))
				{
					string path = m_url.Substring(m_url.IndexOf("file:", StringComparison.OrdinalIgnoreCase) + 5);
					while (path.StartsWith("//"))
					{
						path = path.Substring(1);
					}
					if (File.Exists(path))
					{
						m_bytes = File.ReadAllBytes(path);
					}
					else if (!path.EndsWith(".assetbundle", StringComparison.OrdinalIgnoreCase))
					{
						m_error = "Couldn't open file " + path;
					}
					// a missing local asset bundle is missing art: it loads as a blank bundle (see AssetBundle)
					return;
				}
				HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, m_url);
				if (postData != null)
				{
					req.Content = new ByteArrayContent(postData);
				}
				if (headers != null)
				{
					foreach (DictionaryEntry h in headers)
					{
						string name = h.Key.ToString();
						string value = h.Value == null ? "" : h.Value.ToString();
						if (name.Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
						{
							continue;
						}
						if (!req.Headers.TryAddWithoutValidation(name, value) && req.Content != null)
						{
							req.Content.Headers.Remove(name);
							req.Content.Headers.TryAddWithoutValidation(name, value);
						}
					}
				}
				using (HttpResponseMessage res = await client.SendAsync(req, m_cancel.Token))
				{
					m_bytes = await res.Content.ReadAsByteArrayAsync();
					Dictionary<string, string> hs = new Dictionary<string, string>();
					hs["STATUS"] = "HTTP/" + res.Version + " " + (int)res.StatusCode + " " + res.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in res.Headers)
					{
						hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					}
					foreach (KeyValuePair<string, IEnumerable<string>> h in res.Content.Headers)
					{
						hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					}
					m_headers = hs;
					if ((int)res.StatusCode >= 400)
					{
						m_error = (int)res.StatusCode + " " + res.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				m_error = m_cancel.IsCancellationRequested ? "aborted" : e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			finally
			{
				m_done = true;
				Interlocked.Decrement(ref s_open);
			}
		}

		public bool isDone
		{
			get { return m_done; }
		}

		public float progress
		{
			// Progress jumps from 0 to 1 in this stub, unlike Unity, which reports the fraction
			// downloaded so far.
			get { return m_done ? 1f : 0f; }
		}

		public string error
		{
			get { return m_done ? m_error : null; }
		}

		public byte[] bytes
		{
			get { return m_done ? m_bytes : new byte[0]; }
		}

		public string text
		{
			get { return m_done ? Encoding.UTF8.GetString(m_bytes) : ""; }
		}

		public Dictionary<string, string> responseHeaders
		{
			get { return m_done ? m_headers : new Dictionary<string, string>(); }
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (m_done && m_error == null && m_bundle == null)
				{
					m_bundle = new AssetBundle(m_bytes);
					m_bundle.name = Path.GetFileNameWithoutExtension(m_url);
				}
				return m_bundle;
			}
		}

		public void Dispose()
		{
			if (!m_done)
			{
				m_cancel.Cancel();
			}
		}
	}
}
