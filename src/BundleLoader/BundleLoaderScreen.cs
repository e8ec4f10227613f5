using UnityEngine;

namespace BundleLoader
{
    /// <summary>
    /// The screen shown while asset bundles download: it shows the download progress of the asset
    /// bundle loader in percent.
    /// </summary>
    public sealed class BundleLoaderScreen : Singleton<BundleLoaderScreen>
    {
#pragma warning disable 0649
        [SerializeField]
        private UILabel progressLabel;
#pragma warning restore

        private bool isShown;

        public void Show()
        {
            this.isShown = true;
            NGUITools.SetActiveChildren(this.gameObject, true);
        }

        public void Hide()
        {
            this.isShown = false;
            NGUITools.SetActiveChildren(this.gameObject, false);
        }

        private void Update()
        {
            if (!this.isShown || this.progressLabel == null)
            {
                return;
            }

            var progress = LazyPersistentSingleton<AssetBundleLoader>.Instance.GetCurrentAssetBundleProgress();
            if (!float.IsNaN(progress))
            {
                this.progressLabel.text = string.Format("{0}%", Mathf.RoundToInt(progress * 100));
            }
        }
    }
}
