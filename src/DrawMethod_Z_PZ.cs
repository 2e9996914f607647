/*
 * Builds a skewed, sloped solid for the "Z_PZ" pipeline type by lofting three closed
 * cross-sections. Each section is drawn as a four-point outline at the origin, turned about Z,
 * then moved to its station point (X_i, Y_i, Z_i). The outlines are lofted in order 0, 1, 2 and
 * then deleted, and the inputs and a colour are attached to the solid. Any missing key in s or d
 * makes the dictionary indexer throw.
 */
using MainFormWithIterface;
using Mrx.Plugin;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Point = Mrx.Plugin.Point;
namespace DrawMethod_Z_PZ
{
    public class DrawMethod_Z_PZ : IDrawMethod
    {
        /// <summary>
        /// Pairs the handled pipeline types with the drawing action; s carries text properties and
        /// d numeric ones.
        /// </summary>
        public (string[] SupportedPipelineTypes, Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>> DrawMethod)
            DrawMethod() => (SupportedPipelineTypes: new string[] { "Z_PZ" }, DrawMethod: (s, d, tempIds) =>
            {
                // Angle inputs such as 右偏角 are given in degrees and converted to radians here; a
                // value of 0 or 180 makes Math.Sin(youpianjiao) zero and every section coordinate infinite.
                var youpianjiao = d["右偏角"] * Math.PI / 180;
                double h = d["H"];
                // Cos(θ − π/2) equals Sin(θ), so P_0 is scaled by the sine of the skew before its
                // conversion from degrees to radians; at θ = 90° the slope is just P_0.
                var slope_0 = d["P_0"] * Math.Cos(youpianjiao - Math.PI / 2) * Math.PI / 180;
                var y_0 = d["Y_0"];
                var x_0 = d["X_0"];
                var z_0 = d["Z_0"];
                var beipianjiao_0 = d["北偏角_0"];

                var w0 = d["W_0"];
                var w10 = d["W1_0"];
                var w20 = d["W2_0"];

                var slope_1 = d["P_1"] * Math.Cos(youpianjiao - Math.PI / 2) * Math.PI / 180;
                var y_1 = d["Y_1"];
                var x_1 = d["X_1"];
                var z_1 = d["Z_1"];
                var beipianjiao_1 = d["北偏角_1"];

                var w1 = d["W_1"];
                var w11 = d["W1_1"];
                var w21 = d["W2_1"];

                var slope_2 = d["P_2"] * Math.Cos(youpianjiao - Math.PI / 2) * Math.PI / 180;
                var y_2 = d["Y_2"];
                var x_2 = d["X_2"];
                var z_2 = d["Z_2"];
                var beipianjiao_2 = d["北偏角_2"];

                var w2 = d["W_2"];
                var w12 = d["W1_2"];
                var w22 = d["W2_2"];
                // Bearings are added to radian values without conversion. When X rises toward the
                // next point, the end bearing is turned by π. Section 0 tests X_1 − X_0, while
                // section 2 tests X_2 − X_1.
                if (x_1 - x_0 > 0)
                {
                    beipianjiao_0 = beipianjiao_0 - Math.PI;
                }
                if (x_2 - x_1 > 0)
                {
                    beipianjiao_2 = beipianjiao_2 - Math.PI;
                }
                // End rotation is the bearing plus the skew minus a quarter turn; at θ = 90° only
                // the bearing remains.
                var beipianjiao_0_w = beipianjiao_0 + youpianjiao - Math.PI / 2;
                var beipianjiao_2_w = beipianjiao_2 + youpianjiao - Math.PI / 2;

                // The outline lies in the local XZ plane. Widths are stretched by 1/Sin(θ), the
                // top edge tilts by Tan(slope), and the bottom sits H/Cos(slope) lower. With θ =
                // 90°, slope 0, W = 0, W1 = 2, W2 = 3 and H = 1, the points are (−5,0,0),
                // (−5,0,−1), (−2,0,−1) and (−2,0,0).
                Point[] pts0 = {
                    new Point((-w10 - w20) / Math.Sin(youpianjiao), 0, -(w10 + w20 - w0) / Math.Sin(youpianjiao) * Math.Tan(slope_0)),
                    new Point((-w10 - w20) / Math.Sin(youpianjiao), 0, -h / Math.Cos(slope_0) - (w10 + w20 - w0) / Math.Sin(youpianjiao) * Math.Tan(slope_0)),
                    new Point(-w10 / Math.Sin(youpianjiao), 0, -h / Math.Cos(slope_0) - (w10 - w0) / Math.Sin(youpianjiao) * Math.Tan(slope_0)),
                    new Point(-w10 / Math.Sin(youpianjiao), 0, -(w10 - w0) / Math.Sin(youpianjiao) * Math.Tan(slope_0))
                };
                var pline0 = CCreateObject.CreatePline(ref pts0[0], pts0.Length, true);
                // Rotating while the outline is still at the origin keeps it at its station after
                // the move; rotating after the move would swing it around the origin.
                CCreateObject.ObjectTransform_Z(pline0, beipianjiao_0_w);
                CCreateObject.ObjectMove(pline0, new Point(), new Point(x_0, y_0, z_0));
                Point[] pts1 = {
                    new Point((-w11 - w21) / Math.Sin(youpianjiao), 0, -(w11 + w21 - w1) / Math.Sin(youpianjiao) * Math.Tan(slope_1)),
                    new Point((-w11 - w21) / Math.Sin(youpianjiao), 0, -h / Math.Cos(slope_1) - (w11 + w21 - w1) / Math.Sin(youpianjiao) * Math.Tan(slope_1)),
                    new Point(-w11 / Math.Sin(youpianjiao), 0, -h / Math.Cos(slope_1) - (w11 - w1) / Math.Sin(youpianjiao) * Math.Tan(slope_1)),
                    new Point(-w11 / Math.Sin(youpianjiao), 0, -(w11 - w1) / Math.Sin(youpianjiao) * Math.Tan(slope_1))
                };
                var pline1 = CCreateObject.CreatePline(ref pts1[0], pts1.Length, true);
                // The middle section uses its own north bearing, skewed and turned by π the same
                // way as the ends when X increases toward point 2.
                CCreateObject.ObjectTransform_Z(pline1, beipianjiao_1 + youpianjiao - Math.PI / 2 - (x_2 - x_1 > 0 ? Math.PI : 0));
                CCreateObject.ObjectMove(pline1, new Point(), new Point(x_1, y_1, z_1));
                Point[] pts2 = {
                    new Point((-w12 - w22) / Math.Sin(youpianjiao), 0, -(w12 + w22 - w2) / Math.Sin(youpianjiao) * Math.Tan(slope_2)),
                    new Point((-w12 - w22) / Math.Sin(youpianjiao), 0, -h / Math.Cos(slope_2) - (w12 + w22 - w2) / Math.Sin(youpianjiao) * Math.Tan(slope_2)),
                    new Point(-w12 / Math.Sin(youpianjiao), 0, -h / Math.Cos(slope_2) - (w12 - w2) / Math.Sin(youpianjiao) * Math.Tan(slope_2)),
                    new Point(-w12 / Math.Sin(youpianjiao), 0, -(w12 - w2) / Math.Sin(youpianjiao) * Math.Tan(slope_2))
                };
                var pline2 = CCreateObject.CreatePline(ref pts2[0], pts2.Length, true);
                CCreateObject.ObjectTransform_Z(pline2, beipianjiao_2_w);
                CCreateObject.ObjectMove(pline2, new Point(), new Point(x_2, y_2, z_2));



                ulong[] plines = { pline0, pline1, pline2 };
                // The loft follows array order, so the solid passes through the middle section.
                // The outlines are deleted afterwards, leaving only the solid.
                var solid = CCreateObject.LoftSolid(ref plines[0], plines.Length);
                foreach (var pline in plines)
                {
                    CCreateObject.ObjectDelete(pline);
                }

                // Text properties are stored first, then every numeric input as text, each under
                // its own key.
                foreach (var item in s)
                {
                    Tools.AddXData(solid, item.Key, item.Value);
                }
                foreach (var item in d)
                {
                    Tools.AddXData(solid, item.Key, item.Value.ToString());
                }

                // WebColorConverter accepts colour names or hex strings. Only R, G and B are
                // applied, so alpha is dropped.
                var c = (Color)new WebColorConverter().ConvertFromString(s["color"]);
                Tools.SetObjectColor(solid, c.R, c.G, c.B);
            });
    }
}
