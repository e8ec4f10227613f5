/*
 * Debug panel that reads the current player's farm from the global game context each GUI event and
 * sends it commands: continue a battle with an empty soldier mapping, leave the battle, or
 * synchronize farm storage.
 */
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common.Simulation;

using UnityEngine;

public class FarmTests : MonoBehaviour
{
    private void Awake()
    {
        // Kept across scene loads so the panel stays available.
        DontDestroyOnLoad(gameObject);
    }

    void OnGUI()
    {
        var farm = GameContext.Game.Player.Farm;

        if (GUILayout.Button("Continue mission"))
        {
            farm.ContinueBattle(new System.Collections.Generic.Dictionary<SoldierIdentity, SoldierIdentity>());
        }

        if (GUILayout.Button("LeaveBattle"))
        {
            farm.LeaveBattle();
        }

        if (GUILayout.Button("SynchronizeFarmStorage"))
        {
            farm.SynchronizeFarmStorage();
        }
    }
}
