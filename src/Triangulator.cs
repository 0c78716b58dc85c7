using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Splits a simple polygon (either winding, concave allowed) into triangles by ear clipping. The
/// triangles index into the given points and are all emitted clockwise, Unity's front face.
/// </summary>
public class Triangulator
{
    private readonly Vector2[] points;

    public Triangulator(Vector2[] points)
    {
        this.points = points ?? new Vector2[0];
    }

    public int[] Triangulate()
    {
        int n = points.Length;
        if (n < 3)
            return new int[0];

        // Work counter-clockwise: a positive signed area means the input already is.
        double area = 0;
        for (int i = 0, j = n - 1; i < n; j = i++)
            area += (double)points[j].x * points[i].y - (double)points[i].x * points[j].y;
        List<int> remaining = new List<int>(n);
        for (int i = 0; i < n; i++)
            remaining.Add(area >= 0 ? i : n - 1 - i);

        List<int> triangles = new List<int>(3 * (n - 2));
        int start = 0;
        while (remaining.Count > 3)
        {
            int count = remaining.Count;
            int ear = -1;
            for (int k = 0; k < count && ear < 0; k++)
            {
                int candidate = (start + k) % count;
                if (isEar(remaining, candidate))
                    ear = candidate;
            }
            // No clean ear (collinear or duplicate points): clip the flattest vertex, whose
            // triangle adds the least area, so the loop always ends.
            if (ear < 0)
            {
                double best = double.MaxValue;
                for (int k = 0; k < count; k++)
                {
                    double flatness = System.Math.Abs(turn(remaining, k));
                    if (flatness < best)
                    {
                        best = flatness;
                        ear = k;
                    }
                }
            }
            addTriangle(triangles, remaining, ear);
            remaining.RemoveAt(ear);
            start = ear % remaining.Count;
        }
        addTriangle(triangles, remaining, 1);
        return triangles.ToArray();
    }

    // Emits prev, current, next reversed, i.e. clockwise.
    private void addTriangle(List<int> triangles, List<int> remaining, int k)
    {
        int count = remaining.Count;
        triangles.Add(remaining[(k + 1) % count]);
        triangles.Add(remaining[k]);
        triangles.Add(remaining[(k + count - 1) % count]);
    }

    // Cross product of the edges meeting at vertex k: positive where the outline turns left (convex).
    private double turn(List<int> remaining, int k)
    {
        int count = remaining.Count;
        return cross(points[remaining[(k + count - 1) % count]], points[remaining[k]], points[remaining[(k + 1) % count]]);
    }

    private bool isEar(List<int> remaining, int k)
    {
        if (turn(remaining, k) <= 0)
            return false;
        int count = remaining.Count;
        int prev = remaining[(k + count - 1) % count], current = remaining[k], next = remaining[(k + 1) % count];
        Vector2 a = points[prev], b = points[current], c = points[next];
        for (int i = 0; i < count; i++)
        {
            int index = remaining[i];
            if (index == prev || index == current || index == next)
                continue;
            // Points on the triangle's border block it too, so no clipped edge runs through a vertex.
            Vector2 p = points[index];
            if (cross(a, b, p) >= 0 && cross(b, c, p) >= 0 && cross(c, a, p) >= 0)
                return false;
        }
        return true;
    }

    private static double cross(Vector2 a, Vector2 b, Vector2 c)
    {
        return ((double)b.x - a.x) * ((double)c.y - b.y) - ((double)b.y - a.y) * ((double)c.x - b.x);
    }
}
