/*
 * Static click throttle: count advances a shared counter up to 100, and isCanClick allows clicks
 * once it exceeds 30. After reset, 31 count calls are needed, while ToFastClick jumps straight to
 * the cap.
 */
using UnityEngine;

namespace Game.Events
{
    public class EngineEventTouch
    {
        private static int inteval = 0;
        private static int minInteval = 30;

        public static void ToFastClick()
        {
            inteval = 100;
        }

        public static bool isCanClick()
        {
            return inteval > minInteval;
        }
        public static void reset()
        {
            inteval = 0;
        }
        public static void count()
        {
            if (inteval >= 0 && inteval < 100)
            {
                inteval++;
            }
        }

        public static int getInteval()
        {
            return inteval;
        }
    }
}
