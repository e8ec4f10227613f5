using System.Collections.Generic;
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// Marks on the battlefield the soldier the player tapped last: a marker is put under that
/// soldier's feet and follows the soldier.
/// </summary>
public sealed class SoldierSelector : Singleton<SoldierSelector>
{
    [SerializeField]
    [Tooltip("Marker put under the selected soldier.")]
    private Transform marker;

    private readonly List<BattleSoldierView> soldiers = new List<BattleSoldierView>();

    private Grid grid;

    /// <summary>
    /// Gets the soldier selected, or null.
    /// </summary>
    public BattleSoldierView SelectedSoldier { get; private set; }

    /// <summary>
    /// Starts listening to the taps on the grid's soldiers.
    /// </summary>
    public void Initialize(Grid battleGrid)
    {
        Release();
        grid = battleGrid;
        if (grid != null)
        {
            foreach (var soldier in grid.Soldiers)
            {
                soldier.Clicked += Soldier_Clicked;
                soldiers.Add(soldier);
            }
        }

        Deselect();
    }

    /// <summary>
    /// Removes the marker.
    /// </summary>
    public void Deselect()
    {
        SelectedSoldier = null;
        if (marker != null)
        {
            marker.gameObject.SetActive(false);
        }
    }

    private void LateUpdate()
    {
        if (marker != null && SelectedSoldier != null)
        {
            marker.position = SelectedSoldier.transform.position;
        }
    }

    private void OnDestroy()
    {
        Release();
    }

    private void Release()
    {
        foreach (var soldier in soldiers)
        {
            if (soldier != null)
            {
                soldier.Clicked -= Soldier_Clicked;
            }
        }

        soldiers.Clear();
    }

    private void Soldier_Clicked(SoldierIdentity identity)
    {
        SelectedSoldier = grid != null ? grid.GetSoldier(identity) : null;
        if (marker != null)
        {
            marker.gameObject.SetActive(SelectedSoldier != null);
        }
    }
}
