// Small replacement for the A* Pathfinding plugin, written from the game's calls: a Seeker
// component whose StartPath(start, end) answers on a later frame (Engine.OnFrame) through
// pathCallback with a Path running straight from start to end; CancelCurrentPathRequest drops
// the pending request.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public class Path
    {
        public List<Vector3> vectorPath = new List<Vector3>();
        public bool error;
    }

    public class Seeker : MonoBehaviour
    {
        public OnPathDelegate pathCallback;
        static readonly List<(Seeker seeker, Path path, int frame)> pending = new List<(Seeker, Path, int)>();

        static Seeker()
        {
            Engine.OnFrame += dt =>
            {
                foreach (var r in pending.ToArray())
                {
                    if (r.frame >= Time.frameCount || !pending.Remove(r) || r.seeker == null) continue;
                    try { r.seeker.pathCallback?.Invoke(r.path); } catch (Exception ex) { Debug.LogError(ex.ToString()); }
                }
            };
            Engine.OnReset += pending.Clear;
        }

        public Path StartPath(Vector3 start, Vector3 end)
        {
            var p = new Path { vectorPath = { start, end } };
            pending.Add((this, p, Time.frameCount));
            return p;
        }

        public void CancelCurrentPathRequest(bool pool = true) => pending.RemoveAll(r => ReferenceEquals(r.seeker, this));
    }
}
