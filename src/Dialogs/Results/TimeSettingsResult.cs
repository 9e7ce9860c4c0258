/*
 * Carries the outcome of a time-settings dialog: the chosen time, an adjust flag, a synchronize
 * flag, or a cancel marker.
 */
using System;

namespace Dialog.Dialogs.Results
{
    public class TimeSettingsResult
    {
        public DateTime Time { get; set; }
        public bool TimeAdjust { get; set; }
        public bool IsSynchronize { get; set; }
        public bool IsCancel { get; set; } = false;


        public TimeSettingsResult(DateTime time, bool timeAdjust, bool autoSetTime)
        {
            Time = time;
            TimeAdjust = timeAdjust;
            IsSynchronize = autoSetTime;
        }

        /// <summary>
        /// This form leaves Time at DateTime.MinValue and both flags false.
        /// </summary>
        public TimeSettingsResult(bool isCancel)
        {
            IsCancel = isCancel;
        }

        public TimeSettingsResult() { }
    }
}
