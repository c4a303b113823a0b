/*
 * Keeps a static game clock driven by wall-clock time. Each Tick measures the DateTime ticks
 * elapsed since the previous call, adds them to play time, and feeds per-rate accumulators that
 * set IsTickFor flags once enough time has gathered. Start fixes the frame budget from TargetFPS
 * and is called lazily by the first Tick. The caller drives NextKeyFrame, which records the play
 * time elapsed since the previous key frame.
 */
using System;

namespace LorbeRel.Time
{
    public static class GameTime
    {
        /// <summary>
        /// Rates per second for each TicksPerSecond slot, halving from 120; a slot's threshold is
        /// one second divided by its rate.
        /// </summary>
        private static readonly decimal[] toTicks = new decimal[]{
            120m, 60m,    30m,   15m,   
            7.5m, 3.75m,  1.875m,0.9375m, 
            0.46875m, 0.234375m, 0.1171875m}; 

        public static long MaxTicks;
        private static DateTime previousDateTime;

        private static long currentDeltaTicks;
        private static long playTimeTicks;

        /// <summary>
        /// One accumulator, stored time and flag per TicksPerSecond value, indexed by the enum's
        /// number.
        /// </summary>
        private static long[] timeCollected = new long[11];
        public static long[] CurrentTickTime = new long[11];
        public static bool[] IsTickFor = new bool[11];

        public static long PreviousKeyFrameTicks { get; private set; }
        public static long CurrentKeyFrameDeltaTicks { get; private set; }
        public static long CurrentKeyFrame { get; private set; }


        private static bool initialized = false;


        public static long CurrentDeltaTicks
        {
            get
            {
                return currentDeltaTicks;
            }
        }

        public static long PlayTimeTicks
        {
            get
            {
                return playTimeTicks;
            }
        }

        public static int TargetFPS = 60;

        public static void Start(long playTime =0)
        {
            
            // Example: at TargetFPS 60, MaxTicks = round(10,000,000 / 60) = 166,667 ticks.
            MaxTicks = SecondsToTicks(1.0/TargetFPS);
            previousDateTime = DateTime.Now;
            playTimeTicks = playTime;
            initialized = true;
            // On the first start PreviousKeyFrameTicks is still 0, so CurrentKeyFrameDeltaTicks
            // equals the starting play time.
            NextKeyFrame();
        }

        /// <summary>
        /// Example: with play time at 5,000,000 and the previous key frame at 3,000,000, the delta
        /// is 2,000,000 and the marker moves to 5,000,000.
        /// </summary>
        public static void NextKeyFrame()
        {
            CurrentKeyFrameDeltaTicks = PlayTimeTicks - PreviousKeyFrameTicks;
            PreviousKeyFrameTicks = PlayTimeTicks;
            CurrentKeyFrame++;
        }

        public static void Tick()
        {
            // Lazy start, so the first Tick measures from the timestamp taken in Start and its
            // delta is near zero.
            if (!initialized)
                Start();

            DateTime now = DateTime.Now;
            // DateTime ticks are 100 ns each, the same unit SecondsToTicks produces.
            currentDeltaTicks = now.Ticks - previousDateTime.Ticks;

            CollectTime();
            
            playTimeTicks += currentDeltaTicks;
            
            // Updated last, so the next delta covers exactly the interval since this call.
            previousDateTime = now;
        }

        private static void CollectTime()
        {
            
                for (int i = 0; i < 10; i++)
                {
                    timeCollected[i] += currentDeltaTicks;
                    long threshold = GetThresholdPerFramerateTicks((TicksPerSecond)i);
                    // Flags are recomputed on every Tick, so a true flag lasts only until the next
                    // Tick.
                    IsTickFor[i] = (timeCollected[i] >= threshold);
                    if (IsTickFor[i])
                    {
                        // Example at Ticks60 (threshold 166,667): two Ticks of 100,000 each
                        // collect 200,000, the flag turns true, CurrentTickTime holds 200,000, and
                        // the collector restarts at 0, so the 33,333 overshoot is not carried
                        // over.
                        CurrentTickTime[i] = timeCollected[i];
                        timeCollected[i] = 0;
                    }
                }
            
        }

        public static long SecondsToTicks(double seconds)
        {
            // 10,000,000 ticks per second, rounded half away from zero; 0.5 ms gives 5,000.
            return (long)Math.Round((seconds * 10000000.00), MidpointRounding.AwayFromZero);
        }

        public static long MilliSecondsToTicks(double ms)
        {
            // 10,000 ticks per millisecond; 16.7 ms gives 167,000.
            return (long)Math.Round((ms * 10000.00), MidpointRounding.AwayFromZero);

        }

        public static decimal TicksToSeconds(long ticks)
        {
            // Decimal division avoids binary rounding: 166,667 ticks gives 0.0166667 seconds.
            return ticks / 10000000M;
        }

        public static long GetThresholdPerFramerateTicks(TicksPerSecond framerate)
        {
            // Example: Ticks120 (index 0) gives 1/120 s = 83,333 ticks, and Ticks60 gives 166,667.
            // Enum values index toTicks directly, so both must keep the same order.
            return SecondsToTicks((double)(1.000M / toTicks[(int)framerate]));
        }

    }

    
}
