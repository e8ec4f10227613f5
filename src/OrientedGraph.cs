/*
 * A directed graph made from an inspector-assigned array of edge components; vertices exist only
 * as edge endpoints. GetVertices collects the distinct endpoints in first-seen order.
 * GetDirections returns the end vertices of edges leaving a vertex, and GetRoots returns the start
 * vertices of edges entering one. Both take an optional edge predicate and match the given vertex
 * by reference. Each query rescans every edge.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OrientedGraph<TEdge, TVertex> : MonoBehaviour where TEdge : GraphEdge<TVertex> where TVertex : Component
{
    [Tooltip("Array of vertexes the graph consists of."), SerializeField]
    private TEdge[] edges;

    public List<TVertex> GetVertices()
    {
        List<TVertex> vertices = new List<TVertex>(edges.Length);
        for (int i = 0; i < edges.Length; i++)
        {
            TEdge edge = edges[i];
            TVertex edgeStart = edge.Start;
            TVertex edgeEnd = edge.End;
            // Duplicates are dropped, so edges A→B and B→C give [A, B, C].
            if (!vertices.Contains(edgeStart))
            {
                vertices.Add(edgeStart);
            }

            if (!vertices.Contains(edgeEnd))
            {
                vertices.Add(edgeEnd);
            }
        }

        return vertices;
    }

    public List<TVertex> GetDirections(TVertex startVertex, Predicate<TEdge> matchEdge = null)
    {
        List<TVertex> vertices = new List<TVertex>(edges.Length);
        for (int i = 0; i < edges.Length; i++)
        {
            TEdge edge = edges[i];
            bool matchEdgeResult = matchEdge == null || matchEdge(edge);
            // Parallel edges produce repeated entries, so two edges A→B give [B, B] for A.
            if (matchEdgeResult && ReferenceEquals(startVertex, edge.Start))
            {
                vertices.Add(edge.End);
            }
        }

        return vertices;
    }

    public IList<TVertex> GetRoots(TVertex endVertex, Predicate<TEdge> matchEdge = null)
    {
        List<TVertex> directions = new List<TVertex>(edges.Length);
        for (int i = 0; i < edges.Length; i++)
        {
            TEdge edge = edges[i];
            bool matchEdgeResult = matchEdge == null || matchEdge(edge);            
            // Uses the same filter as GetDirections, but matches on End and collects Start, so A→C
            // and B→C give [A, B] for C.
            if (matchEdgeResult && ReferenceEquals(endVertex, edge.End))
            {
                directions.Add(edge.Start);
            }
        }

        return directions;
    }
}
