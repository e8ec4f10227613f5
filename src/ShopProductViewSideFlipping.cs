/*
 * Switches a product view between its front and back roots, either at once or with a two-stage
 * flip. A side is visible at scale (1,1,1) and collapsed horizontally when its X scale is zero.
 * FlipToSide shrinks the current side over half of rotateTime, swaps the active roots, then grows
 * the new side over the other half. Both methods record the requested side first and stop running
 * flip coroutines, so IsFrontSide reports the target side even while a flip is still animating.
 */
using System.Collections;
using UnityEngine;

public class ShopProductViewSideFlipping : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Root game object of the front side of the view.")]
    private GameObject frontSideRoot;

    [SerializeField]
    [Tooltip("Root game object of the back side of the view.")]
    private GameObject backSideRoot;

    private readonly Vector3 visibleScale = new Vector3(1f, 1f, 1f);

    private readonly Vector3 invisibleScale = new Vector3(0f, 1f, 1f);

    [SerializeField]
    [Tooltip("Duration of the sides flipping.")]
    private float rotateTime = 0.3f;

    [SerializeField]
    [Tooltip("Value indicating if the view is currently showing front side.")]
    private bool isFrontSide = true;

    public bool IsFrontSide
    {
        get
        {
            return isFrontSide;
        }
    }

    public void SetSide(bool isFrontSide)
    {
        this.isFrontSide = isFrontSide;

        StopAllCoroutines();

        frontSideRoot.SetActive(isFrontSide);
        backSideRoot.SetActive(!isFrontSide);

        // Stopping coroutines does not remove TweenScale components left by a flip. Without this,
        // a leftover tween could keep changing the scale set just below.
        CleanFromTween(frontSideRoot);
        CleanFromTween(backSideRoot);
        frontSideRoot.transform.localScale = isFrontSide ? visibleScale : invisibleScale;
        backSideRoot.transform.localScale = !isFrontSide ? visibleScale : invisibleScale;
    }

    public void FlipToSide(bool isFrontSide)
    {
        this.isFrontSide = isFrontSide;

        StopAllCoroutines();

        var currentFlippingCoroutine = isFrontSide ? ShowFrontSideCoroutine() : ShowBackSideCoroutine();
        StartCoroutine(currentFlippingCoroutine);
    }

    private IEnumerator ShowFrontSideCoroutine()
    {
        // With the default rotateTime of 0.3, each half of the flip takes 0.15 seconds.
        TweenScale.Begin(backSideRoot, rotateTime / 2f, invisibleScale);

        yield return new WaitForSeconds(rotateTime / 2f);

        frontSideRoot.SetActive(true);
        backSideRoot.SetActive(false);
        TweenScale.Begin(frontSideRoot, rotateTime / 2f, visibleScale);

        yield return new WaitForSeconds(rotateTime / 2f);
    }

    private IEnumerator ShowBackSideCoroutine()
    {
        TweenScale.Begin(frontSideRoot, rotateTime / 2f, invisibleScale);

        yield return new WaitForSeconds(rotateTime / 2f);

        frontSideRoot.SetActive(false);
        backSideRoot.SetActive(true);
        TweenScale.Begin(backSideRoot, rotateTime / 2f, visibleScale);

        yield return new WaitForSeconds(rotateTime / 2f);
    }

    private void CleanFromTween(GameObject go)
    {
        var tween = go.GetComponent<TweenScale>();

        if(tween)
        {
            Object.DestroyImmediate(tween);
        }
    }
}
