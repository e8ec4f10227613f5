using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dranera.PocketTroopers.Common.Simulation
{
    /// <summary>
    /// Helpers on the engine's project settings.
    /// </summary>
    public static class UnityUtils
    {
        /// <summary>
        /// The game's own layers besides the camps': the dead soldiers', the UI's, the realtime-lit
        /// models' and the scenery that stops missed bullets.
        /// </summary>
        private static readonly string[] GameLayers = { "WalkingDead", "NGUI_UI", "RealtimeLight", "BulletCollision" };

        /// <summary>
        /// The layers of the project: the engine's named layers, the game's own layers and the
        /// game's layer of each camp, which battle soldiers are put on.
        /// </summary>
        public static List<string> GetLayers()
        {
            var layers = new List<string>();
            for (int i = 0; i < 32; i++)
            {
                string name = LayerMask.LayerToName(i);
                if (!string.IsNullOrEmpty(name))
                {
                    layers.Add(name);
                }
            }

            foreach (string layerName in GameLayers)
            {
                if (!layers.Contains(layerName))
                {
                    layers.Add(layerName);
                }
            }

            foreach (string campName in Enum.GetNames(typeof(Camp)))
            {
                if (!layers.Contains(campName))
                {
                    layers.Add(campName);
                }
            }

            return layers;
        }
    }
}
