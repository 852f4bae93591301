/*
 * Spawns a burst of pooled HBFlyProxy pieces under the modal canvas. It splits gain between them
 * and spreads their angles evenly around a full circle.
 */
using UnityEngine;
using DG.Tweening;

public class GainCoinCtrl : SingletonMonoBehavior<GainCoinCtrl>
{
    public void ShowFlyEffect(HBConfig _config,int gain, Vector3 start, Vector3 final, bool auto = false, int count = 15, bool animFly = false,float disableTime = 15)
    {
        float radius = 0.75f;
        Transform parent = UIRootTwoD.Instance.modalCanvas.transform;

        var perAngle = 360f / count;
        for (int i = 0; i < count; i++)
        {
            // Pool key "HBFly" is used for auto-collected pieces and "HBTouch" for pieces the
            // player taps.
            var hb = Util.AddMissingComponent<HBFlyProxy>(SingletonMonoBehavior<ObjPool>.Instance.GetGO(
                "HB",
                auto ? "HBFly" : "HBTouch",
                parent, true));
            hb.transform.SetParent(parent);

            hb.Init(_config, auto, disableTime);

            // Integer split: gain 100 over 15 pieces gives 6 each, 90 in total. The value perAngle
            // * i lands in Spawn's totalTime argument.
            hb.Spawn(gain / count, start, final, radius, 0, perAngle * i, 1, animFly);
        }
    }
}
