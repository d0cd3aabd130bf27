using System;
using System.Diagnostics;
using System.Threading;

namespace Tordalio
{
    /// <summary>
    /// Trace output per category; the level of a category comes from its Trace* setting
    /// (Off, Critical, Error, Warning, Information, Verbose, All). A call without an event id
    /// starts a new event and returns its id, so the closing call can be tied to it.
    /// </summary>
    public static class Logger
    {
        private static int lastEventId = 0;

        public static int TraceSQL(string m, int eventId = 0)
        {
            return Trace("SQL", Properties.Settings.Default.TraceSQL, TraceEventType.Verbose, m, eventId);
        }

        private static int Trace(string category, string level, TraceEventType type, string m, int eventId)
        {
            if (eventId == 0)
            {
                eventId = Interlocked.Increment(ref lastEventId);
            }
            SourceLevels levels;
            if (Enum.TryParse(level, true, out levels) && ((int)levels & (int)type) != 0)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("{0:O} [{1}] {2}: {3}", DateTime.Now, eventId, category, m));
            }
            return eventId;
        }
    }
}
