/*
 * Runs and stops coroutines on the single CoDelegator instance, for code without a MonoBehaviour
 * of its own. Both stop helpers do nothing on null.
 */
using System.Collections;

// 给不是 MonoBehaviour 的地方跑协程
public class CoDelegator : SingletonMonoBehavior<CoDelegator>
{
    public static UnityEngine.Coroutine Coroutine(IEnumerator routine)
    {
        return Instance.StartCoroutine(routine);
    }

    public static void StopCoroutineEx(UnityEngine.Coroutine co)
    {
        if (co != null)
        {
            Instance.StopCoroutine(co);
        }
    }

    public static void StopCoroutineEx(IEnumerator routine)
    {
        if (routine != null)
        {
            Instance.StopCoroutine(routine);
        }
    }
}
