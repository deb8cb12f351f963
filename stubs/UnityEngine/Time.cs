// Stand-in for UnityEngine's Time: advanced by Engine.Frame, 1/60 s a frame, scaled by timeScale.
using System;

namespace UnityEngine
{
    public class Time
    {
        internal static double now, unscaledNow, fixedNow, levelStart;
        internal static bool inFixed;
        static float _delta, _timeScale = 1f, _fixedDelta = Engine.FrameTime;
        static int _frames;

        // Inside FixedUpdate (and trigger messages) time and deltaTime are the fixed step's, as in Unity.
        public static float time { get { return (float)(inFixed ? fixedNow : now); } }
        public static float deltaTime { get { return inFixed ? _fixedDelta : _delta; } }
        public static float unscaledTime { get { return (float)unscaledNow; } }
        public static float unscaledDeltaTime { get { return _frames == 0 ? 0f : Engine.FrameTime; } }
        /// <summary>
        /// This counts 1/60 s for each frame of the simulated clock, not wall-clock time since
        /// startup as Unity does.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)unscaledNow; } }
        public static float timeSinceLevelLoad { get { return (float)((inFixed ? fixedNow : now) - levelStart); } }
        public static int frameCount { get { return _frames; } }
        public static float timeScale
        {
            get { return _timeScale; }
            set { if (value < 0) throw new ArgumentException("Time.timeScale must be >= 0"); _timeScale = value; }
        }
        public static float fixedDeltaTime { get { return _fixedDelta; } set { _fixedDelta = value; } }

        internal static void BeginFrame()
        {
            _frames++;
            _delta = Engine.FrameTime * _timeScale;
            now += _delta;
            unscaledNow += Engine.FrameTime;
        }

        // One more fixed step fits in the game time elapsed so far.
        internal static bool NextFixedStep()
        {
            if (_fixedDelta <= 0 || fixedNow + _fixedDelta > now + _fixedDelta * 1e-3) return false;
            fixedNow += _fixedDelta;
            return true;
        }

        internal static void LevelLoaded() { levelStart = now; }

        internal static void Reset()
        {
            now = unscaledNow = fixedNow = levelStart = 0;
            inFixed = false;
            _delta = 0;
            _timeScale = 1f;
            _fixedDelta = Engine.FrameTime;
            _frames = 0;
        }
    }
}
