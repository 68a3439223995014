// Stand-in support (not a served library): the recorder of what the app asked of the device.
using System;
using System.Collections.Generic;

namespace DeviceServices
{
    /// <summary>
    /// One request the app made of the device: Kind is alert, confirm, prompt, toast, browser,
    /// share, clipboard, crash, analytics, appcenter, permission or photo; Text says what was asked.
    /// </summary>
    public class DeviceLogEntry
    {
        public DeviceLogEntry(string kind, string text)
        {
            Kind = kind;
            Text = text;
        }

        public string Kind { get; }

        public string Text { get; }

        public override string ToString() => $"[{Kind}] {Text}";
    }

    /// <summary>
    /// Shared recorder for the device stand-ins: every dialog, opened page, share, clipboard text
    /// and report is kept here in order and printed to the console.
    /// </summary>
    public static class DeviceLog
    {
        private static readonly object _lock = new object();
        private static readonly List<DeviceLogEntry> _entries = new List<DeviceLogEntry>();

        /// <summary>
        /// A copy of the entries so far, oldest first.
        /// </summary>
        public static IReadOnlyList<DeviceLogEntry> Entries
        {
            get
            {
                lock (_lock)
                {
                    return _entries.ToArray();
                }
            }
        }

        public static void Record(string kind, string text)
        {
            var entry = new DeviceLogEntry(kind, text);
            lock (_lock)
            {
                _entries.Add(entry);
            }
            Console.WriteLine(entry.ToString());
        }

        public static void Clear()
        {
            lock (_lock)
            {
                _entries.Clear();
            }
        }
    }
}
