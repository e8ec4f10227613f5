/*
 * Centers the product list two frames after the view is shown, using a coroutine; it does not call
 * the base OnShow.
 */
using System.Collections;

public sealed class PowerUpsShopView : ShopView
{
    protected override void OnShow()
    {
        TrySetListCentered();
    }

    private void TrySetListCentered()
    {
        StartCoroutine(SetListCenteredDelyed());
    }

    private IEnumerator SetListCenteredDelyed()
    {
        yield return null;
        yield return null;

        SetListCentered();
    }
}
