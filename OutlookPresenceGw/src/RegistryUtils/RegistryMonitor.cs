using System;
using System.IO;
using System.Text;
using System.Threading;
using Microsoft.Win32;

namespace RegistryUtils
{
	/// <summary>
	/// Watches a registry key and everything under it: its values, its subkeys and their values.
	/// It polls a snapshot of the tree on a background thread, so it needs no change-notification
	/// API and also works on the file-backed registry that Mono emulates. RegChanged is raised on
	/// that thread after a change is seen; Error is raised once when the key cannot be read, and
	/// watching ends then.
	/// </summary>
	public class RegistryMonitor
	{
		private const int PollIntervalMs = 300;

		private readonly RegistryKey m_hive;
		private readonly string m_subKey;
		private readonly object m_lock = new object();
		private Thread m_thread;
		private ManualResetEvent m_stopEvent;

		public event EventHandler RegChanged;
		public event ErrorEventHandler Error;

		/// <summary>
		/// The full name starts with the hive, e.g. "HKEY_CURRENT_USER\\Software\\IM Providers".
		/// </summary>
		public RegistryMonitor(string name)
		{
			int slash = name.IndexOf('\\');
			string hiveName = slash < 0 ? name : name.Substring(0, slash);
			m_subKey = slash < 0 ? String.Empty : name.Substring(slash + 1);
			switch (hiveName.ToUpperInvariant())
			{
				case "HKEY_CLASSES_ROOT": m_hive = Registry.ClassesRoot; break;
				case "HKEY_CURRENT_USER": m_hive = Registry.CurrentUser; break;
				case "HKEY_LOCAL_MACHINE": m_hive = Registry.LocalMachine; break;
				case "HKEY_USERS": m_hive = Registry.Users; break;
				case "HKEY_CURRENT_CONFIG": m_hive = Registry.CurrentConfig; break;
				default: throw new ArgumentException("Unknown registry hive: " + hiveName, "name");
			}
		}

		/// <summary>
		/// The first snapshot is taken before Start returns, so only changes made after Start are
		/// reported. A second Start while running does nothing.
		/// </summary>
		public void Start()
		{
			lock (m_lock)
			{
				if (m_thread != null)
				{
					return;
				}
				string snapshot;
				try
				{
					snapshot = TakeSnapshot();
				}
				catch (Exception ex)
				{
					OnError(ex);
					return;
				}
				m_stopEvent = new ManualResetEvent(false);
				m_thread = new Thread(() => Monitor(snapshot, m_stopEvent));
				m_thread.IsBackground = true;
				m_thread.Name = "RegistryMonitor";
				m_thread.Start();
			}
		}

		/// <summary>
		/// Safe to call from a RegChanged or Error handler: the watching thread is then not waited
		/// for, it ends after the handler returns.
		/// </summary>
		public void Stop()
		{
			Thread thread;
			lock (m_lock)
			{
				thread = m_thread;
				if (thread == null)
				{
					return;
				}
				m_stopEvent.Set();
				m_thread = null;
			}
			if (thread != Thread.CurrentThread)
			{
				thread.Join();
			}
		}

		private void Monitor(string lastSnapshot, ManualResetEvent stopEvent)
		{
			while (!stopEvent.WaitOne(PollIntervalMs))
			{
				string snapshot;
				try
				{
					snapshot = TakeSnapshot();
				}
				catch (Exception ex)
				{
					lock (m_lock)
					{
						if (m_stopEvent == stopEvent)
						{
							m_thread = null;
						}
					}
					OnError(ex);
					return;
				}
				if (snapshot != lastSnapshot)
				{
					lastSnapshot = snapshot;
					EventHandler handler = RegChanged;
					if (handler != null && !stopEvent.WaitOne(0))
					{
						handler(this, EventArgs.Empty);
					}
				}
			}
		}

		private void OnError(Exception ex)
		{
			ErrorEventHandler handler = Error;
			if (handler != null)
			{
				handler(this, new ErrorEventArgs(ex));
			}
		}

		/// <summary>
		/// A text form of the whole tree: every key's name and every value's name, kind and data.
		/// A missing key gives the empty string, so its creation counts as a change.
		/// </summary>
		private string TakeSnapshot()
		{
			StringBuilder sb = new StringBuilder();
			using (RegistryKey key = m_hive.OpenSubKey(m_subKey))
			{
				if (key != null)
				{
					AppendKey(key, sb);
				}
			}
			return sb.ToString();
		}

		private static void AppendKey(RegistryKey key, StringBuilder sb)
		{
			sb.Append('[').Append(key.Name).Append("]\n");
			string[] valueNames = key.GetValueNames();
			Array.Sort(valueNames, StringComparer.OrdinalIgnoreCase);
			foreach (string valueName in valueNames)
			{
				object value = key.GetValue(valueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
				sb.Append(valueName).Append('=').Append(key.GetValueKind(valueName)).Append(':').Append(ValueToString(value)).Append('\n');
			}
			string[] subKeyNames = key.GetSubKeyNames();
			Array.Sort(subKeyNames, StringComparer.OrdinalIgnoreCase);
			foreach (string subKeyName in subKeyNames)
			{
				using (RegistryKey subKey = key.OpenSubKey(subKeyName))
				{
					if (subKey != null)
					{
						AppendKey(subKey, sb);
					}
				}
			}
		}

		private static string ValueToString(object value)
		{
			if (value is byte[])
			{
				return BitConverter.ToString((byte[])value);
			}
			if (value is string[])
			{
				return String.Join("\0", (string[])value);
			}
			return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
