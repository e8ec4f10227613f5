// Stand-in for TextMesh Pro (TMPro): text components keeping their text and colour.
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// Base of TextMesh Pro text components: keeps the text and colour.
    /// </summary>
    public abstract class TMP_Text : MonoBehaviour
    {
        [SerializeField]
        private string currentText = string.Empty;

        /// <summary>
        /// The text shown.
        /// </summary>
        public string text
        {
            get { return this.currentText; }
            set { this.currentText = value ?? string.Empty; }
        }

        /// <summary>
        /// The colour of the text.
        /// </summary>
        [field: SerializeField]
        public Color color { get; set; } = Color.white;
    }

    /// <summary>
    /// A TextMesh Pro text drawn in the world.
    /// </summary>
    public class TextMeshPro : TMP_Text
    {
    }

    /// <summary>
    /// A TextMesh Pro text drawn on a UI canvas.
    /// </summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
