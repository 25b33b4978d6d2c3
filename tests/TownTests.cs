/*
 * Each test plays the Town scene and checks what is built round the town. This covers the layout
 * points of the Test component and the hall and plot copies placed from them, along with the
 * paths, what each plot gets, the forest's trees and how paths and trees land on the terrain.
 * Points lie in a 12 × 12 square and map to local positions at 10 units per point, measured from
 * the point at index closest. Copies and children are found by name through TownScene.Copies and
 * TownScene.Under.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TownTests
{
    [Fact]
    public void TownLayoutPlacesTheHallPlotsAndPaths()
    {
        Played.Town(Mapgen.Drawmode.Noisemap, 0.2f);
        Test layout = TownScene.Find("Town Builder").GetComponent<Test>();
        // The point at index closest is the centre that every local position is measured from.
        Vector2 centre = layout.points[layout.closest];

        // Poisson-disc points: inside the 12 × 12 square, none closer than the radius to another.
        Assert.True(layout.points.Count > 20);
        Assert.All(layout.points, p => Assert.True(p.x >= 0 && p.x < 12 && p.y >= 0 && p.y < 12));
        for (int i = 0; i < layout.points.Count; i++)
        {
            for (int k = i + 1; k < layout.points.Count; k++)
            {
                Assert.True(Vector2.Distance(layout.points[i], layout.points[k]) >= 1);
            }
        }
        // The centre point must be the one nearest (6, 6), the middle of the square; ties are
        // allowed.
        Assert.All(layout.points, p => Assert.True(Vector2.Distance(p, new Vector2(6, 6)) >= Vector2.Distance(centre, new Vector2(6, 6))));

        GameObject hall = Assert.Single(TownScene.Copies("Town Hall"));
        Played.Near(new Vector3(0, 0, 0), hall.transform.localPosition);
        Played.Near(Vector3.one * 10, hall.transform.localScale);
        GameObject[] plots = TownScene.Copies("Plot");
        // Every point except the centre gets a plot, and the plots follow the point order with
        // that point skipped.
        Vector2[] others = layout.points.Where((p, i) => i != layout.closest).ToArray();
        Assert.Equal(others.Length, plots.Length);
        for (int i = 0; i < plots.Length; i++)
        {
            // With the centre at (6, 6), a point at (8, 5) gives a plot at local (20, 0, −10).
            Played.Near(new Vector3(others[i].x - centre.x, 0, others[i].y - centre.y) * 10, plots[i].transform.localPosition);
            Played.Near(Vector3.one * 20, plots[i].transform.localScale);
        }

        // Paths run 100 above the town: along x on a point's row, then turned 90° along z. With no
        // terrain mesh to land on, they stay there.
        GameObject[] paths = TownScene.Copies("Path");
        Assert.All(paths, p => Assert.Equal(TownScene.Find("Town").transform.position.y + 100, p.transform.position.y, 0.01));
        // Euler angles come back in 0 to 360, so a y turn near 0 marks a path running along x.
        GameObject[] alongX = paths.Where(p => Math.Abs(p.transform.eulerAngles.y) < 0.01).ToArray();
        Assert.NotEmpty(alongX);
        // Each path along x lies on some point's row: its local z equals 10 times that point's y
        // offset from the centre.
        Assert.All(alongX, p => Assert.Contains(layout.points, q => Math.Abs((q.y - centre.y) * 10 - p.transform.localPosition.z) < 0.01));
        Assert.Contains(paths, p => Math.Abs(p.transform.eulerAngles.y - 90) < 0.01);
        // Every path is turned either 0 or 90 degrees; no other turn is allowed.
        Assert.Equal(paths.Length, alongX.Length + paths.Count(p => Math.Abs(p.transform.eulerAngles.y - 90) < 0.01));
    }

    [Fact]
    public void TownHallPutsAHallInIt()
    {
        Played.Town(Mapgen.Drawmode.Noisemap, 0.2f);
        GameObject townHall = Assert.Single(TownScene.Copies("Town Hall"));

        GameObject hall = Assert.Single(TownScene.Under(townHall));
        Assert.Equal("Hall(Clone)", hall.name);
        Played.Near(townHall.transform.position, hall.transform.position);
    }

    [Fact]
    public void PlotsGetAHouseOrATreeByChance()
    {
        StringWriter log = new StringWriter();
        TextWriter error = Console.Error;
        // Console.Error is captured to count the TREE lines logged while the scene plays. It is
        // put back in the finally block even when play throws.
        Console.SetError(log);
        try
        {
            Played.Town(Mapgen.Drawmode.Noisemap, 0.3f);
        }
        finally
        {
            Console.SetError(error);
        }
        GameObject[] plots = TownScene.Copies("Plot");
        GameObject[] built = plots.SelectMany(TownScene.Under).ToArray();

        // A plot holds at most one child: a house, a tree or nothing.
        Assert.All(plots, p => Assert.True(TownScene.Under(p).Length <= 1));
        Assert.Contains(built, b => b.name != "Tree(Clone)");
        foreach (GameObject house in built.Where(b => b.name != "Tree(Clone)"))
        {
            Assert.Contains(house.name, new[] { "House A(Clone)", "House B(Clone)" });
            // A house is turned 90, 180 or 270 degrees, never 0.
            Assert.Contains(Mathf.RoundToInt(house.transform.eulerAngles.y), new[] { 90, 180, 270 });
        }
        // Each tree logs exactly one TREE line, so the two counts must match.
        Assert.Equal(built.Count(b => b.name == "Tree(Clone)"), log.ToString().Split('\n').Count(l => l.Trim() == "TREE"));

        // A spawnchance of 0 is set on the object found as "Plot" before play. After that, every
        // plot copy must stay empty, though plots are still made.
        Played.Town(Mapgen.Drawmode.Noisemap, 0.3f, () => TownScene.Find("Plot").GetComponent<BuildingSpwan>().spawnchance = 0);
        Assert.NotEmpty(TownScene.Copies("Plot"));
        Assert.All(TownScene.Copies("Plot"), p => Assert.Empty(TownScene.Under(p)));
    }

    [Fact]
    public void ForestScattersTreesRoundItsCentre()
    {
        Played.Town(Mapgen.Drawmode.Noisemap, 0.3f);
        GameObject forest = TownScene.Find("Forest");
        TerrainScatter scatter = forest.GetComponent<TerrainScatter>();
        Vector2 centre = scatter.points[scatter.closest];
        GameObject[] trees = TownScene.Under(forest);

        Assert.True(trees.Length > 50);
        // There is one tree per scatter point, and the children follow the point order.
        Assert.Equal(scatter.points.Count, trees.Length);
        for (int i = 0; i < trees.Length; i++)
        {
            Assert.Equal("Tree(Clone)", trees[i].name);
            Played.Near(new Vector3(scatter.points[i].x - centre.x, 0, scatter.points[i].y - centre.y) * 10, trees[i].transform.localPosition);
        }
        // The tree at the centre point has a local offset of zero, so it sits on the forest's
        // position.
        Played.Near(forest.transform.position, trees[scatter.closest].transform.position);
    }

    [Fact]
    public void PathsAndTreesSnapOntoTheTerrain()
    {
        Played.Town(Mapgen.Drawmode.MeshMap, 0.3f);
        Vector3[] vertices = TownScene.Find("Terrain").GetComponent<MeshFilter>().sharedMesh.vertices;
        GameObject[] dropped = TownScene.Copies("Path").Concat(TownScene.Under(TownScene.Find("Forest"))).ToArray();

        Assert.True(dropped.Length > 100);
        foreach (GameObject piece in dropped)
        {
            // The terrain's vertices stand 20 apart from (0, 0, 0) on, and 10 times higher than in the mesh.
            Vector3 at = piece.transform.position;
            // The column and row of the terrain square come from truncating x/20 and −z/20. A
            // piece at (130, y, −50) falls in column 6, row 2, and offsets 0, 1, 121 and 122 pick
            // that square's four corner vertices.
            int column = (int)(at.x / 20), row = (int)(-at.z / 20);
            float[] corners = new[] { 0, 1, 121, 122 }.Select(k => vertices[row * 121 + column + k].y * 10).ToArray();
            // A piece lying on the square must have a height between its lowest and highest
            // corner, within 0.01.
            Assert.InRange(at.y, corners.Min() - 0.01f, corners.Max() + 0.01f);
        }
    }
}
