/*
 * Forwards WalkComplete calls to the attached callback and does nothing when none is set.
 */
using System;
using UnityEngine;

public class VIPAntAnim : MonoBehaviour
{
    public Action callback;
    public void WalkComplete()
    {
        callback?.Invoke();
    }
}
