/*
 * Raises SkillOver with the hover flag whenever its private OnSkillOver method is invoked.
 */
using System;
using UnityEngine;

public class SkillHoverHandler : MonoBehaviour
{
    public event Action<bool> SkillOver;

    private void OnSkillOver(bool isOver)
    {
        Action<bool> handler = SkillOver;
        if (handler != null)
        {
            handler(isOver);
        }
    }
}
