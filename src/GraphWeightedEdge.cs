/*
 * Adds an inspector-set float weight to a directed edge; its value is not checked.
 */
using UnityEngine;

public class GraphWeightedEdge<TVertex> : GraphEdge<TVertex> where TVertex : Component
{
    [Tooltip("Weight of the graph edge."), SerializeField]
    private float weight;

    public float Weight { get { return weight; } }
}
