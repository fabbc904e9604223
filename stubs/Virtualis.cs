// Stand-in for the device maker's SDK (namespace Virtualis), which can't be had here: the balance
// platform, the motion platform's flexible mode, the maker's colours and the session clock, with
// only the members that the game's scripts call. No device is driven: the host sets what a device
// would report.
using System;
using UnityEngine;

namespace Virtualis
{
    public static class VirtualisColor
    {
        public static readonly Color Blue = new Color32(0x1E, 0x6E, 0xC8, 0xFF);
        public static readonly Color DarkGrey = new Color32(0x40, 0x40, 0x40, 0xFF);
    }
}

namespace Virtualis.Device.Platform
{
    /// <summary>
    /// The balance platform.
    /// </summary>
    public static class StaticVR
    {
        /// <summary>Stand-in only: whether a platform is connected.</summary>
        public static bool Connected;
        /// <summary>Stand-in only: the centre of pressure it reports.</summary>
        public static Vector2 CoP;

        public static bool IsReady() => Connected;
        public static Vector2 GetCoP() => CoP;
    }
}

namespace Virtualis.Device.Platform.Internal
{
    /// <summary>
    /// The motion platform; its side may change the mode too.
    /// </summary>
    public static class MotionVR_Manager
    {
        public static bool FlexibleModeEnabled;
    }
}

namespace Virtualis.PatientManager
{
    /// <summary>
    /// The session clock, in seconds, from Time.time.
    /// </summary>
    public static class QuitManager
    {
        /// <summary>Stand-in only: the session's length, set by the host; null when unlimited.</summary>
        public static float? SessionLength;

        public static bool LimitedSessionDuration => SessionLength != null;
        public static float ElapsedTime => Time.time;
        public static float RemainingTime => Math.Max(0, (SessionLength ?? 0) - Time.time);
    }
}
