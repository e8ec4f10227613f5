/*
 * Supplies IEnumerator coroutines for a tutorial hand's appearing and disappearing animations.
 */
using System.Collections;

public interface ITutorialHandAnimation
{
    IEnumerator GetAppearingCoroutine();
    IEnumerator GetDisappearingCoroutine();
}
