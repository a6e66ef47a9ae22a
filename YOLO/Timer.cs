/*
 * Measures scaled game time since the last Set and reports whether a given number of seconds has
 * passed. Before the first Set, IsUp is false and the elapsed time is 0.
 */
using UnityEngine;

namespace YOLO
{
    public class Timer
    {
        /// <summary>
        /// Time.time is never negative, so -1 cannot be a real start time.
        /// </summary>
        private const float NOT_STARTED = -1;

        private float startTime = NOT_STARTED;
        private float waitForSeconds;

        public void Set(float waitForSeconds)
        {
            this.waitForSeconds = waitForSeconds;
            startTime = Time.time;
        }

        public bool IsUp()
        {
            if (startTime == NOT_STARTED)
            {
                return false;
            }
            // Strictly greater: after Set(2) at time 10, the timer is not up at 12.0 and is up
            // just after.
            return GetElapsedTime() > waitForSeconds;
        }

        public float GetElapsedTime()
        {
            if (startTime == NOT_STARTED)
            {
                return 0f;
            }
            return Time.time - startTime;
        }
    }
}
