using UnityEngine;

namespace Dranera.PocketTroopers.Common.Models
{
    /// <summary>
    /// Lays out again the tables of a window whose content changed size, in the order they are
    /// listed (inner tables first).
    /// </summary>
    public sealed class RepositionController : MonoBehaviour
    {
        [SerializeField]
        private UITable[] tables = new UITable[0];

        /// <summary>
        /// Repositions the tables now, or marks them to reposition on their next update.
        /// </summary>
        public void Reposition(bool immediately)
        {
            foreach (UITable table in this.tables)
            {
                if (table == null)
                {
                    continue;
                }

                if (immediately)
                {
                    table.Reposition();
                }
                else
                {
                    table.repositionNow = true;
                }
            }
        }
    }
}
