using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common.Simulation
{
    /// <summary>
    /// The damage of an action, one item for each soldier hit.
    /// </summary>
    public sealed class DamageLog
    {
        public DamageLog()
            : this(0)
        {
        }

        public DamageLog(int capacity)
        {
            this.Items = new List<DamageLogItem>(capacity);
        }

        public List<DamageLogItem> Items { get; set; }

        public void AddItem(DamageLogItem item)
        {
            this.Items.Add(item);
        }
    }
}
