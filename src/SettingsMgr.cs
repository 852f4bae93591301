/*
 * Copies the saved Vibrate flag onto VibrationController.instance before each Impact; with no
 * controller nothing happens.
 */
using Daldatix.PlayTheBall.Vibration;

// 设置：震动默认开，存档关掉后不震
public class SettingsMgr : Singleton<SettingsMgr>
{
    private const string VIBRATE = "Vibrate";

    public void Vibrate(VibrateType type)
    {
        VibrationController controller = VibrationController.instance;
        if (controller != null)
        {
            controller.vibrate = LocalSave.GetBool(VIBRATE, true);
            controller.Impact();
        }
    }
}
