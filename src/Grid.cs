using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// The battlefield's grid: it turns a cell of the battle log into a place in the scene and keeps
/// the soldiers that stand on the field.
/// </summary>
public sealed class Grid : Singleton<Grid>
{
    [SerializeField]
    [Tooltip("Size of a cell along x (columns) and z (rows).")]
    private Vector2 cellSize = new Vector2(2f, 2f);

    [SerializeField]
    [Tooltip("Centre of the cell (0, 0), relative to the grid object.")]
    private Vector3 origin = Vector3.zero;

    private readonly List<BattleSoldierView> soldiers = new List<BattleSoldierView>();

    /// <summary>
    /// Gets the soldiers on the field that are alive.
    /// </summary>
    public BattleSoldierView[] AliveSoldiers
    {
        get { return soldiers.Where(s => s != null && s.IsAlive).ToArray(); }
    }

    /// <summary>
    /// Gets every soldier on the field, the dead ones too.
    /// </summary>
    public IList<BattleSoldierView> Soldiers
    {
        get { return soldiers.AsReadOnly(); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the squads are fighting: it is set while the battle
    /// log plays.
    /// </summary>
    public bool IsConfrontationInProgress { get; set; }

    /// <summary>
    /// Gets the place in the scene of the centre of the cell.
    /// </summary>
    public Vector3 GetCellPosition(Position position)
    {
        var local = origin + new Vector3(position.X * cellSize.x, 0f, position.Y * cellSize.y);
        return transform.TransformPoint(local);
    }

    /// <summary>
    /// Puts the soldier on the field.
    /// </summary>
    public void AddSoldier(BattleSoldierView soldier)
    {
        if (soldier != null && !soldiers.Contains(soldier))
        {
            soldiers.Add(soldier);
        }
    }

    /// <summary>
    /// Takes the soldier off the field.
    /// </summary>
    public void RemoveSoldier(BattleSoldierView soldier)
    {
        soldiers.Remove(soldier);
    }

    /// <summary>
    /// Gets the soldier with the identity, or null when none stands on the field.
    /// </summary>
    public BattleSoldierView GetSoldier(SoldierIdentity identity)
    {
        return soldiers.FirstOrDefault(s => s != null && s.Identity == identity);
    }

    /// <summary>
    /// Gets the alive soldier nearest to the point, of any camp but the one given.
    /// </summary>
    public BattleSoldierView GetNearestAliveSoldier(Vector3 point, Camp excludedCamp)
    {
        BattleSoldierView nearest = null;
        float nearestDistance = float.MaxValue;
        foreach (var soldier in AliveSoldiers)
        {
            if (soldier.Identity.Camp == excludedCamp)
            {
                continue;
            }

            float distance = Vector3.Distance(point, soldier.transform.position);
            if (distance < nearestDistance)
            {
                nearest = soldier;
                nearestDistance = distance;
            }
        }

        return nearest;
    }
}
