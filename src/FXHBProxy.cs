/*
 * Floating "+gain" label with an icon. Show moves it to a position, restores it with Reset, and
 * raises it one unit over one second. It then fades the text and icon over one second and
 * deactivates itself.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FXHBProxy : MonoBehaviour
{
    private Text txtHB;
    private Image imgHB;

    void Awake()
    {
        txtHB = Util.GetChildControl<Text>(gameObject, "Text");
        imgHB = Util.GetChildControl<Image>(gameObject, "Image");
    }

    void Start()
    {

    }

    private void OnEnable()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Undoes the zero alpha and the deactivation left by the previous Show, so a reused object is
    /// visible again.
    /// </summary>
    private void Reset()
    {
        txtHB.color = Color.white;
        imgHB.color = Color.white;
        transform.localScale = Vector3.one;
        gameObject.SetActive(true);
    }

    public void Show(Vector3 pos,int gain)
    {
        transform.position = pos;
        Reset();
        txtHB.text = "+" + gain;
        transform.DOMoveY(transform.position.y + 1, 1).OnComplete(() =>
        {
            txtHB.DOFade(0, 1f);
            imgHB.DOFade(0, 1f).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        });
    }
}
