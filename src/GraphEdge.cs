/*
 * A directed edge component whose start and end vertices are set in the inspector. Awake throws
 * MissingReferenceException, naming the GameObject, if either vertex is unassigned, so edges that
 * get past Awake have both ends.
 */
using UnityEngine;

public class GraphEdge<TVertex> : MonoBehaviour where TVertex : Component
{
    [Tooltip("Start vertex of the graph edge."), SerializeField]
    private TVertex edgeStart;

    [Tooltip("Ending vertex of the graph edge."), SerializeField]
    private TVertex edgeEnd;

    public TVertex Start { get { return edgeStart; } }

    public TVertex End { get { return edgeEnd; } }

    private void Awake()
    {
        if (edgeStart == null || edgeEnd == null)
        {
            string exceptionMessage = string.Format("The edge {0} is not initialized properly. There must be specified both end and start vertexes.", gameObject.name);
            throw new MissingReferenceException(exceptionMessage);
        }
    }
}
