// Stand-in for Unity's Debug: log lines go to EngineHost.Output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string prefix, object message)
		{
			EngineHost.Output?.Invoke(prefix + (message ?? "Null"));
		}

		public static void Log(object message)
		{
			Write("", message);
		}

		/// <summary>
		/// context is ignored in this stub, while Unity uses it to point at that object in the
		/// editor.
		/// </summary>
		public static void Log(object message, Object context)
		{
			Write("", message);
		}

		public static void LogWarning(object message)
		{
			Write("Warning: ", message);
		}

		public static void LogWarning(object message, Object context)
		{
			Write("Warning: ", message);
		}

		public static void LogError(object message)
		{
			Write("Error: ", message);
		}

		public static void LogError(object message, Object context)
		{
			Write("Error: ", message);
		}

		public static void LogException(Exception exception)
		{
			Write("Exception: ", exception);
		}

		public static void LogException(Exception exception, Object context)
		{
			Write("Exception: ", exception);
		}
	}
}
