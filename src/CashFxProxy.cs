/*
 * Shows a pooled cash sprite that grows, rises and fades near a world point, then returns to the
 * pool. Init must run first: it finds the sprite and restores the alpha that a previous fade left
 * at zero.
 */
using DG.Tweening;
using UnityEngine;

public class CashFxProxy : MonoBehaviour
{
	public void Init()
	{
		sr = Util.GetChildControl<SpriteRenderer>(this.gameObject, "Sprite");
		var col = sr.color;
		col.a = 1.0f;
		sr.color = col;
		transform.eulerAngles = SingletonMonoBehavior<CameraCtrl>.Instance.m_camera.transform.eulerAngles;
		sr.transform.localPosition = Vector3.zero;
		gameObject.SetActive(true);
	}

	public void ShowFlyUp(Vector3 pos, float scale = 1, float height = 1, float time = 1)
    {
        // Shifts the start one unit from pos toward the camera.
        var offset = (SingletonMonoBehavior<CameraCtrl>.Instance.m_camera.transform.position - pos).normalized;
        sr.transform.position = pos + offset;
        sr.transform.localScale = Vector3.zero;
		sr.transform.DOScale(Vector3.one * scale, time/2);
		sr.transform.DOLocalMoveY(height, time).OnComplete(() =>
		{
            sr.DOFade(0, time).OnComplete(() => { Recycle(); });
		});
	}

	public void Recycle()
	{
		SingletonMonoBehavior<ObjPool>.Instance.Recycle(gameObject, false);
	}
    private Tweener tweener;
	private SpriteRenderer sr;
}
