// Stand-in for NiceVibrations (MoreMountains.NiceVibrations), the device's haptics: it prints what it was asked to play.
using System;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { LightImpact }

    public static class MMVibrationManager
    {
        public static void iOSInitializeHaptics() { }
        public static void iOSReleaseHaptics() { }
        public static void Haptic(HapticTypes type) => Console.WriteLine("Haptic: " + type);
    }
}
