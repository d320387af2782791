// Small replacement for the Lean Touch input plugin, written from the game's calls: the
// LeanTouch.OnFingerUp event and a LeanFinger with IsOverGui and ScreenPosition. RaiseFingerUp,
// which the engine's typed `tap` command reaches through Engine.TapHandler, raises it with a finger
// at that position (world and screen points are the same in the stand-in).
using System;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public bool IsOverGui;
        public Vector2 ScreenPosition;
    }

    public static class LeanTouch
    {
        public static event Action<LeanFinger> OnFingerUp;

        static LeanTouch() { Engine.TapHandler = RaiseFingerUp; }

        public static void RaiseFingerUp(Vector2 screenPosition) => OnFingerUp?.Invoke(new LeanFinger { ScreenPosition = screenPosition });
    }
}
