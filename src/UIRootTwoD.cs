using UnityEngine;

// UI 根节点：窗口在其下，modalCanvas 放飞行的红包
public class UIRootTwoD : SingletonMonoBehavior<UIRootTwoD>
{
    public Canvas modalCanvas;

    protected override void Awake()
    {
        base.Awake();
        modalCanvas = Util.GetChildControl<Canvas>(gameObject, "modalCanvas");
    }
}
