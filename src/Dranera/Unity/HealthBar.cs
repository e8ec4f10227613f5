namespace Dranera.Unity
{
    using UnityEngine;

    /// <summary>
    /// Bar of a soldier's health that floats above the soldier's model. Once shown it hides itself
    /// after <see cref="showDuration"/> seconds unless it is shown for good; a change of the value
    /// can be animated.
    /// </summary>
    public sealed class HealthBar : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        [Tooltip("Progress bar that shows the share of the health that is left.")]
        private UIProgressBar progressBar;

        [SerializeField]
        [Tooltip("Seconds the bar stays visible after it has been shown, unless it is shown for good.")]
        private float showDuration = 2f;

        [SerializeField]
        [Tooltip("Seconds an animated change of the value takes.")]
        private float animationDuration = 0.3f;

        [SerializeField]
        [Tooltip("Height of the bar above the top of the soldier's model.")]
        private float heightOffset = 0.3f;

        private Renderer target;

        private float targetValue = 1f;

        private float animationStartValue = 1f;

        private float animationStartTime;

        private bool isAnimating;

        private bool isInfinite;

        private float hideTime;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether the bar is visible.
        /// </summary>
        public bool IsVisible { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Binds the bar to the model it floats above, and hides it.
        /// </summary>
        /// <param name="soldierRenderer">Renderer of the soldier's model.</param>
        public void Initialize(Renderer soldierRenderer)
        {
            target = soldierRenderer;
            Hide();
        }

        /// <summary>
        /// Sets the shown health.
        /// </summary>
        /// <param name="health">Health that is left.</param>
        /// <param name="maxHealth">Full health.</param>
        /// <param name="isAnimated">Whether the bar moves to the new value over a short time.</param>
        public void SetHealthValue(int health, int maxHealth, bool isAnimated = false)
        {
            targetValue = maxHealth > 0 ? Mathf.Clamp01((float)health / maxHealth) : 0f;
            if (isAnimated && progressBar != null)
            {
                animationStartValue = progressBar.value;
                animationStartTime = Time.time;
                isAnimating = true;
            }
            else
            {
                isAnimating = false;
                ApplyValue(targetValue);
            }
        }

        /// <summary>
        /// Shows the bar.
        /// </summary>
        /// <param name="infinite">Whether the bar stays until <see cref="Hide"/>; otherwise it hides itself after a while.</param>
        public void Show(bool infinite = false)
        {
            isInfinite = infinite;
            hideTime = Time.time + showDuration;
            SetVisible(true);
        }

        /// <summary>
        /// Hides the bar.
        /// </summary>
        public void Hide()
        {
            isInfinite = false;
            SetVisible(false);
        }

        #endregion

        #region Methods

        private void Update()
        {
            if (isAnimating)
            {
                var progress = animationDuration > 0f ? (Time.time - animationStartTime) / animationDuration : 1f;
                ApplyValue(Mathf.Lerp(animationStartValue, targetValue, Mathf.Clamp01(progress)));
                if (progress >= 1f)
                {
                    isAnimating = false;
                }
            }

            if (IsVisible && !isInfinite && Time.time >= hideTime)
            {
                SetVisible(false);
            }
        }

        private void LateUpdate()
        {
            if (IsVisible && target != null)
            {
                var top = target.bounds.center + (Vector3.up * (target.bounds.extents.y + heightOffset));
                transform.position = top;
            }
        }

        private void ApplyValue(float value)
        {
            if (progressBar != null)
            {
                progressBar.value = value;
            }
        }

        private void SetVisible(bool isVisible)
        {
            IsVisible = isVisible;
            if (progressBar != null)
            {
                progressBar.gameObject.SetActive(isVisible);
            }
        }

        #endregion
    }
}
