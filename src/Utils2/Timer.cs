/*
 * Static game clock based on Time.time that excludes paused spans. reset starts it; pause records
 * when the pause began and unpause adds that span to timeInPause, and each call is ignored if the
 * clock is already in that state. Example: reset at 10, pause at 15, unpause at 18, then getTime
 * at 20 gives 20 - 3 - 10 = 7, while during the pause it stays at 5.
 */
using UnityEngine;

namespace Utils2
{
    public class Timer
    {
        private static float timeStart;

        private static float timeInPause;

        private static float timeStartPause;

        public static bool paused = false;


        public static void reset()
        {
            timeStart = Time.time;

            timeInPause = 0;

            paused = false;
        }


        public static float getTime()
        {
            if (paused)
                return timeStartPause - timeInPause - timeStart;

            return Time.time - timeInPause - timeStart;
        }


        public static void pause()
        {
            if (paused)
                return;

            paused = true;

            timeStartPause = Time.time;
        }


        public static void unpause()
        {
            if (!paused)
                return;

            paused = false;

            timeInPause += Time.time - timeStartPause;
        }
    }
}
