/*
 * Checks that Triangulator splits a concave U outline, in either winding, into n - 2 clockwise,
 * non-flat triangles with valid indices, whose centroids lie inside the outline and whose areas
 * add up to 7. The even-odd Contains helper supplies the inside check.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TriangulatorTests
    {
        // A U shape of area 3 * 3 - 1 * 2 = 7, counter-clockwise, with a collinear run along the bottom.
        private static readonly Vector2[] UShape =
        {
            new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, 0), new Vector2(3, 0), new Vector2(3, 3),
            new Vector2(2, 3), new Vector2(2, 1), new Vector2(1, 1), new Vector2(1, 3), new Vector2(0, 3),
        };

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CoversConcaveOutlineInEitherWinding(bool clockwise)
        {
            // Cloning keeps Array.Reverse from changing the shared static array between theory
            // cases.
            Vector2[] outline = (Vector2[])UShape.Clone();
            if (clockwise)
                Array.Reverse(outline);

            int[] triangles = new Triangulator(outline).Triangulate();

            // Ten vertices give 8 triangles, so 24 indices.
            Assert.Equal(3 * (outline.Length - 2), triangles.Length);
            Assert.All(triangles, index => Assert.InRange(index, 0, outline.Length - 1));
            float total = 0f;
            for (int i = 0; i < triangles.Length; i += 3)
            {
                Vector2 a = outline[triangles[i]], b = outline[triangles[i + 1]], c = outline[triangles[i + 2]];
                // Half the cross product of edges ab and ac; a negative value means clockwise
                // order.
                float signedArea = ((b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x)) / 2f;
                Assert.True(signedArea < -1e-6f, "every triangle is clockwise and not flat");
                // The signed areas are negative, so subtracting them adds up positive area.
                total -= signedArea;
                Assert.True(Contains(outline, (a + b + c) / 3f), "centroid inside the outline");
            }
            Assert.Equal(7f, total, 1e-3f);
        }

        // Even-odd ray casting towards +x.
        private static bool Contains(Vector2[] polygon, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
            {
                Vector2 a = polygon[i], b = polygon[j];
                // Only edges that straddle p's y count, so horizontal edges never reach the
                // division.
                if ((a.y > p.y) != (b.y > p.y) && p.x < a.x + (p.y - a.y) * (b.x - a.x) / (b.y - a.y))
                    inside = !inside;
            }
            return inside;
        }
    }
}
