/*
 * Runs one acquisition of a product: it subscribes to the success and failure events, starts the
 * acquisition and shows the progress HUD, which either event hides. The callback runs only on
 * success and is cleared on failure.
 */
using System;
public sealed class ProductAcquiringBinding
{
	private readonly IProductAcquiring shopProduct;

	private Action onProductAcquired;

	public ProductAcquiringBinding(IProductAcquiring shopProduct, Action onProductAcquired)
	{
		this.shopProduct = shopProduct;
		this.onProductAcquired = onProductAcquired;
	}

	public void Execute()
	{
		shopProduct.AcquireSucceeded += ShopProduct_AcquireSucceeded;
		shopProduct.AcquireFailed += ShopProduct_AcquireFailed;
		shopProduct.Acquire();
		PersistentGenericSingleton<ProgressHUD>.Instance.Show();
	}

	private void ShopProduct_AcquireSucceeded(IProductAcquiring shopProduct)
	{
		PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
		shopProduct.AcquireSucceeded -= ShopProduct_AcquireSucceeded;
		if (onProductAcquired != null)
		{
			onProductAcquired();
			// Clearing the callback keeps a repeated success event from running it a second time.
			onProductAcquired = null;
		}
	}

	private void ShopProduct_AcquireFailed(IProductAcquiring shopProduct)
	{
		PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
		shopProduct.AcquireFailed -= ShopProduct_AcquireFailed;
		onProductAcquired = null;
	}
}
