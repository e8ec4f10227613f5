// Stand-in for PicoGames QuickRopes: a rope component following a spline's control points.
using System.Collections.Generic;
using UnityEngine;

namespace PicoGames.QuickRopes
{
    /// <summary>
    /// The curve a rope follows: its control points in world space.
    /// </summary>
    public class Spline
    {
        private readonly List<Vector3> points = new List<Vector3>();

        private readonly Transform owner;

        public Spline(Transform owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// The control points in world space.
        /// </summary>
        public IList<Vector3> ControlPoints
        {
            get { return this.points; }
        }

        /// <summary>
        /// Sets (or appends) the control point at the index; a Space.Self point is relative to the rope.
        /// </summary>
        public void SetControlPoint(int index, Vector3 position, Space space)
        {
            Vector3 world = space == Space.World || this.owner == null ? position : this.owner.TransformPoint(position);
            while (this.points.Count <= index)
            {
                this.points.Add(world);
            }

            this.points[index] = world;
        }
    }

    /// <summary>
    /// A rope along a spline; Generate rebuilds its links between the control points.
    /// </summary>
    public class QuickRope : MonoBehaviour
    {
        private Spline spline;

        /// <summary>
        /// The curve the rope follows.
        /// </summary>
        public Spline Spline
        {
            get
            {
                if (this.spline == null)
                {
                    this.spline = new Spline(this.transform);
                }

                return this.spline;
            }
        }

        /// <summary>
        /// The link positions made by the last Generate: the spline's control points.
        /// </summary>
        public Vector3[] Links { get; private set; } = new Vector3[0];

        /// <summary>
        /// Rebuilds the rope along the spline.
        /// </summary>
        public void Generate()
        {
            this.Links = new List<Vector3>(this.Spline.ControlPoints).ToArray();
        }
    }
}
