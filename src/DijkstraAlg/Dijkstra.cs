/*
 * Single-source shortest paths over a weight matrix, together with small vertex and edge classes.
 * The constructor fills the static dist and path arrays, so each new run replaces the previous
 * results for every reader. Vertex holds a point with an id, and Edge holds a weighted link.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DijkstraAlg
{
    public class Dijkstra
    {
        /// <summary>
        /// Static with private setters: only a constructor run writes them.
        /// </summary>
        public static float[] dist { get; private set; }
        public static int[] path { get; private set; }
        private List<int> queue;

        /// <summary>
        /// Shortest distances from s over G (G[u, v] is the edge weight, infinity when there is no
        /// edge); path[v] is the vertex before v on the shortest route, -1 when none.
        /// </summary>
        public Dijkstra(ref float[,] G, int s)
        {
            this.queue = new List<int>();
            this.Initialize(s, G.GetLength(0));

            for (int v = 0; v < G.GetLength(0); ++v)
            {
                this.queue.Add(v);
            }
            // Each round takes the queued vertex with the lowest distance by a linear scan, where
            // the first one found wins ties, and relaxes its edges; a run costs about V² steps.
            while (this.queue.Count > 0)
            {
                int u = this.queue[0];
                foreach (int v in this.queue)
                {
                    if (Dijkstra.dist[v] < Dijkstra.dist[u])
                    {
                        u = v;
                    }
                }
                this.queue.Remove(u);
                for (int v = 0; v < G.GetLength(0); ++v)
                {
                    // Infinity marks a missing edge. Example: dist[u] 3, G[u, v] 2 and dist[v]
                    // 10000 give dist[v] 5 and path[v] = u.
                    if (!float.IsPositiveInfinity(G[u, v]) && Dijkstra.dist[u] + G[u, v] < Dijkstra.dist[v])
                    {
                        Dijkstra.dist[v] = Dijkstra.dist[u] + G[u, v];
                        Dijkstra.path[v] = u;
                    }
                }
            }
        }

        private void Initialize(int s, int len)
        {
            Dijkstra.dist = new float[len];
            Dijkstra.path = new int[len];
            for (int v = 0; v < len; ++v)
            {
                // 10000 marks a vertex not reached; unreached vertices keep this value and a path
                // of -1.
                Dijkstra.dist[v] = 10000;
                Dijkstra.path[v] = -1;
            }
            Dijkstra.dist[s] = 0;
        }
    }

    public class Vertex
    {
        public Vector2 p { get; private set; }
        public int ident { get; private set; }
        public int dist { get; set; }

        public Vertex(Vector2 p, int ident)
        {
            this.p = p;
            this.ident = ident;
            // Starts at the same 10000 used by the distance table.
            this.dist = 10000;
        }
    }

    public class Edge
    {
        public int from { get; private set; }
        public int to { get; private set; }
        public double weight { get; private set; }

        public Edge(int from, int to, double weight)
        {
            this.from = from;
            this.to = to;
            this.weight = weight;
        }
    }
}
