/*
 * Playback request for one camera over a time range given as strings. checkError parses both
 * strings into startTimeDate and endTimeDate and checks their order, returning an empty string on
 * success or an error message. The DateTime properties hold parsed values only after checkError
 * has run; before that they are default(DateTime).
 */
using System;

namespace Elremex.Camera
{
    public class PlayBackConfig
    {
        public CameraConfig camera { get; set; }

        public string startTime { get; set; }

        public string endTime { get; set; }

        public int playType { get; set; }

        private DateTime _startTimeDate;
        private DateTime _endTimeDate;

        public DateTime startTimeDate
        {
            get { return _startTimeDate; }
        }

        public DateTime endTimeDate
        {
            get { return _endTimeDate; }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, so a bad start time hides any
        /// end-time problem.
        /// </summary>
        public string checkError()
        {
            if (!DateTime.TryParse(this.startTime, out _startTimeDate))
            {
                return "起始时间解析失败";
            }

            if (!DateTime.TryParse(this.endTime, out _endTimeDate))
            {
                return "结束时间解析失败";
            }

            // Equal start and end times pass; only an end strictly earlier than the start is
            // rejected.
            if (this._endTimeDate.Ticks < this._startTimeDate.Ticks)
            {
                return "结束时间不能小于起始时间";
            }

            return string.Empty;
        }
    }
}
