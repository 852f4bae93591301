/*
 * Singleton with Init, Clear and StartBattle hooks whose bodies are empty.
 */
using UnityEngine;

public class PlayerMgr : Singleton<PlayerMgr>
{
    public void Init()
    {

    }

    public void Clear()
    {

    }

    public void StartBattle()
    {
    }
}
