/*
 * Plays a light haptic impact when the vibrate flag is on. Each Awake makes this component the
 * static instance and sets up iOS haptics, which OnDestroy releases.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;

namespace Daldatix.PlayTheBall.Vibration
{
    public class VibrationController : MonoBehaviour
    {
        public static VibrationController instance { get; private set; }

        public bool vibrate { get; set; }

        private void Awake()
        {
            instance = this;

            MMVibrationManager.iOSInitializeHaptics();
        }

        private void OnDestroy()
        {
            MMVibrationManager.iOSReleaseHaptics();
        }

        public void Impact()
        {
            // vibrate defaults to false, so nothing plays until a caller turns it on.
            if (!vibrate)
            {
                return;
            }
            MMVibrationManager.Haptic(HapticTypes.LightImpact);
            
        }

        
        
    }
}
