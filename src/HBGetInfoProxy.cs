/*
 * Cycles announcement lines from HBSDKMgr through a masked text. After startTime seconds idle it
 * slides the next line down into view and holds it for delayTime seconds. It then slides the line
 * out below and starts the idle count again. showUser blocks the idle timer while a line is on
 * screen, and curIndex wraps to the first line after the last.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class HBGetInfoProxy : MonoBehaviour
{
    private Image imgMask;
    private Text txtDesc;
    private float height = 100;
    private Vector3 firstPos;
    private int curIndex = 0;
    private List<string> playerList = new List<string>();
    private float startTime = 10;
    private float moveTime = 2;
    private float delayTime = 5;

    private bool showUser;
    private float curTime;

    void Awake()
    {
        imgMask = Util.GetChildControl<Image>(gameObject,"mask");
        txtDesc = Util.GetChildControl<Text>(gameObject,"mask/Text");
        // The mask height is the slide distance for both entering and leaving.
        height = imgMask.GetComponent<RectTransform>().rect.height;
        firstPos = txtDesc.transform.localPosition;
        txtDesc.transform.localPosition = firstPos+new Vector3(0,height,0);

        playerList = Singleton<HBSDKMgr>.Instance.AnnouncementList;
    }

    void Update()
    {
        if (!showUser)
        {
            curTime += Time.deltaTime;
            if (curTime>=startTime)
            {
                curTime = 0;
                Show();
            }
        }
    }

    void Show()
    {
        // With no lines, showUser stays false, so Update tries again every startTime seconds.
        if (playerList.Count <= 0)
        {
            return;
        }
        showUser = true;

        // With three lines, curIndex runs 0, 1, 2, and then 3 wraps back to 0.
        if (curIndex + 1 > playerList.Count)
        {
            curIndex = 0;
        }
        if (curIndex+1<= playerList.Count)
        {
            txtDesc.text = playerList[curIndex];
        }

        txtDesc.gameObject.SetActive(true);
        curIndex++;
        txtDesc.transform.localPosition = firstPos + new Vector3(0, height, 0);
        // Slides to local Y 0, not to firstPos.y, over moveTime seconds.
        txtDesc.transform.DOLocalMoveY(0, moveTime).OnComplete(()=> 
        {
            CoDelegator.Coroutine(Delay());
        });
    }

    private IEnumerator Delay()
    {
        yield return new WaitForSeconds(delayTime);
        Hide();
        CoDelegator.StopCoroutineEx(Delay());
    }

    private void Hide()
    {
        // Snaps to firstPos before sliding out to -height.
        txtDesc.transform.localPosition = firstPos;
        txtDesc.transform.DOLocalMoveY(-height, moveTime).OnComplete(()=> 
        {
            // Reopens the idle timer; with the defaults, one cycle takes 10 + 2 + 5 + 2 seconds.
            showUser = false;
        });
    }
}
