/*
 * Checks the Z_PZ drawer against the in-memory stub drawing. The constructor empties the static
 * CCreateObject.Objects and fills three stations of inputs. Each test may change some inputs, then
 * calls Draw and inspects what is left in the drawing. Because the drawing is shared, every test
 * depends on that Clear.
 */
using MainFormWithIterface;
using Mrx.Plugin;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class DrawMethodTests
{
    readonly IDrawMethod drawer = new DrawMethod_Z_PZ.DrawMethod_Z_PZ();
    readonly Dictionary<string, string> s = new Dictionary<string, string> { ["color"] = "#FF8000", ["名称"] = "Z1" };
    readonly Dictionary<string, double> d = new Dictionary<string, double> { ["右偏角"] = 90, ["H"] = 2 };

    // X falls along the run, so no bearing is turned by π; the middle bearing, 1, is not the mean of the ends.
    public DrawMethodTests()
    {
        CCreateObject.Objects.Clear();
        for (int i = 0; i < 3; i++)
        {
            // Station 0 gets P 10, X 100, Y 50, Z 7, and station 2 gets P 20, X 80, Y 56, Z 5.
            d["P_" + i] = 10 + 5 * i; d["X_" + i] = 100 - 10 * i; d["Y_" + i] = 50 + 3 * i; d["Z_" + i] = 7 - i;
            d["北偏角_" + i] = new[] { 0, 1, Math.PI / 2 }[i]; d["W_" + i] = 1 + 0.5 * i; d["W1_" + i] = 3 + i; d["W2_" + i] = 4 + 0.25 * i;
        }
    }

    void Draw() => drawer.DrawMethod().DrawMethod(s, d, new List<ulong>());

    [Fact]
    public void DrawsZ_PZ()
    {
        Assert.Equal(new[] { "Z_PZ" }, drawer.DrawMethod().SupportedPipelineTypes);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void LoftsThreeRotatedMovedSectionsIntoOneSolid(bool xRises)
    {
        for (int i = 0; i < 3; i++)
        {
            // True gives X 100, 110, 120; false keeps 100, 90, 80.
            d["X_" + i] = 100 + (xRises ? 10 : -10) * i;
        }
        Draw();
        // Nothing but the solid may be left in the drawing.
        var solid = Assert.Single(CCreateObject.Objects.Values);
        Assert.Equal("solid", solid.Kind);
        Assert.Equal(3, solid.Sections.Count);
        for (int i = 0; i < 3; i++)
        {
            // P is given in degrees, and the expected turn is the bearing, plus π when X rises.
            double w = d["W_" + i], w1 = d["W1_" + i], w2 = d["W2_" + i], p = d["P_" + i] * Math.PI / 180, a = d["北偏角_" + i] + (xRises ? Math.PI : 0);
            // Corners are (offset, lift, depth). Station 0, with W 1, W1 3 and W2 4, gives (-7, 6,
            // 0), (-7, 6, 1), (-3, 2, 1), (-3, 2, 0).
            var local = new[] { (-w1 - w2, w1 + w2 - w, 0.0), (-w1 - w2, w1 + w2 - w, 1.0), (-w1, w1 - w, 1.0), (-w1, w1 - w, 0.0) };
            Assert.Equal(4, solid.Sections[i].Length);
            for (int j = 0; j < 4; j++)
            {
                var (x, lift, depth) = local[j];
                var pt = solid.Sections[i][j];
                Assert.Equal(d["X_" + i] + x * Math.Cos(a), pt.X, 9);
                Assert.Equal(d["Y_" + i] + x * Math.Sin(a), pt.Y, 9);
                // Depth lowers Z by H / cos P and lift by tan P, so station 0's first corner
                // expects 7 - 6·tan 10° ≈ 5.942.
                Assert.Equal(d["Z_" + i] - depth * d["H"] / Math.Cos(p) - lift * Math.Tan(p), pt.Z, 9);
            }
        }
    }

    [Fact]
    public void SolidCarriesEveryInputAsXDataAndItsColour()
    {
        Draw();
        var solid = CCreateObject.Objects.Values.Single();
        // String entries come first, then the numbers written with ToString, each in its
        // dictionary's enumeration order.
        var expected = s.Select(e => (e.Key, e.Value)).Concat(d.Select(e => (e.Key, e.Value.ToString())));
        Assert.Equal(expected, solid.XData);
        Assert.Equal(((byte)255, (byte)128, (byte)0), solid.Color);
    }

    [Fact]
    public void MissingNumericKeyThrowsBeforeAnythingIsDrawn()
    {
        d.Remove("W2_2");
        Assert.Throws<KeyNotFoundException>(Draw);
        // The empty drawing shows that the last station's widths are read before any object is
        // made.
        Assert.Empty(CCreateObject.Objects);
    }

    [Fact]
    public void UnknownColourThrowsAfterTheSolidExists()
    {
        s["color"] = "not a colour";
        Assert.ThrowsAny<Exception>(Draw);
        var solid = Assert.Single(CCreateObject.Objects.Values);
        Assert.Equal("solid", solid.Kind);
        // The solid has no colour, so the colour is applied only after the loft.
        Assert.Null(solid.Color);
    }
}
