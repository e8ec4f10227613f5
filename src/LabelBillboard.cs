/*
 * Keeps a text label's transform turned the same way as a chosen pivot on every frame, and lets
 * callers change that pivot and the shown text.
 */
using UnityEngine;

public sealed class LabelBillboard : MonoBehaviour
{
    [SerializeField, Tooltip("Rank value label.")]
    private TMPro.TextMeshPro rankLabel;

    [SerializeField, Tooltip("Pivot view transform.")]
    private Transform billboardTransform;

    [SerializeField, Tooltip("Pivot the rank billboard should always look at.")]
    private Transform lookAtPivot;

    #region UnityMessages
    
    private void Update()
    {
        if (lookAtPivot)
        {
            // Aims at a point one unit along the pivot's forward from the billboard's own
            // position, so the billboard copies the pivot's rotation rather than facing the pivot.
            billboardTransform.LookAt(billboardTransform.position + lookAtPivot.forward, lookAtPivot.up);
        }
    }

    #endregion // UnityMessages

    #region Public

    public void SetTarget(Transform target)
    {
        this.lookAtPivot = target;
    }

    public void SetText(string text)
    {
        rankLabel.text = text;
    }

    #endregion // Public
}
