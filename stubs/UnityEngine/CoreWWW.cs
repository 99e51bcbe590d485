// Stand-in for Unity's WWW: a real HTTP(S) GET through HttpClient, or a file:// read; a coroutine yielding it waits until isDone.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task m_Task;
		byte[] m_Bytes = new byte[0];
		string m_Error;

		public string url { get; }

		public WWW(string url)
		{
			this.url = url;
			if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
			{
				m_Error = $"Invalid URL: {url}";
			}
			else if (uri.IsFile)
			{
				try
				{
					m_Bytes = File.ReadAllBytes(uri.LocalPath);
				}
				catch (Exception e)
				{
					m_Error = e.Message;
				}
			}
			else if (uri.Scheme == "http" || uri.Scheme == "https")
			{
				m_Task = Task.Run(() => Download(uri));
			}
			else
			{
				m_Error = $"Unsupported protocol: {url}";
			}
		}

		async Task Download(Uri uri)
		{
			try
			{
				using var response = await s_Http.GetAsync(uri);
				if (!response.IsSuccessStatusCode)
				{
					m_Error = $"{(int)response.StatusCode} {response.ReasonPhrase}";
				}
				else
				{
					m_Bytes = await response.Content.ReadAsByteArrayAsync();
				}
			}
			catch (Exception e)
			{
				m_Error = e.Message;
			}
		}

		void Wait()
		{
			m_Task?.Wait();
		}

		public bool isDone
		{
			get
			{
				return m_Task == null || m_Task.IsCompleted;
			}
		}

		public float progress
		{
			get
			{
				// Jumps straight from 0 to 1 here; Unity reports intermediate values while
				// downloading.
				return isDone ? 1f : 0f;
			}
		}

		public string error
		{
			get
			{
				Wait();
				return m_Error;
			}
		}

		public byte[] bytes
		{
			get
			{
				Wait();
				return m_Bytes;
			}
		}

		public string text
		{
			get
			{
				Wait();
				return new UTF8Encoding(false).GetString(m_Bytes).TrimStart('\uFEFF');
			}
		}

		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		public Texture2D textureNonReadable
		{
			get
			{
				return texture;
			}
		}

		/// <summary>
		/// Empty here; Unity's Dispose aborts an unfinished request and frees its data.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
