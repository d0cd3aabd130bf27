/*
 * Event data for a logic change: the kind of change and whether the limit setpoint changed, both
 * fixed at construction and read-only afterwards.
 */
using System;

namespace Tordalio
{
    public class LogicChangeData : EventArgs
    {
        private LogicChangeType type;
        private bool limitSetpointChanged;

        public bool LimitSetpointChanged
        {
            get { return limitSetpointChanged; }
        }

        public LogicChangeType Type
        {
            get { return type; }
        }

        public LogicChangeData(LogicChangeType type, bool lspc)
        {
            this.type = type;
            this.limitSetpointChanged = lspc;
        }
    }
}
