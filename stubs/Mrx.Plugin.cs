// Stand-in for the CAD system's plug-in API: the drawing is kept in memory, and a loft keeps
// its sections' points without computing a surface.
using System;
using System.Collections.Generic;
namespace Mrx.Plugin
{
    public struct Point
    {
        public double X, Y, Z;
        public Point(double x, double y, double z) { X = x; Y = y; Z = z; }
    }

    public class DrawingObject
    {
        public string Kind;
        public List<Point[]> Sections = new List<Point[]>();
        public List<(string Key, string Value)> XData = new List<(string Key, string Value)>();
        public (byte R, byte G, byte B)? Color;
    }

    public static class CCreateObject
    {
        /// <summary>The drawing: every object by id.</summary>
        public static Dictionary<ulong, DrawingObject> Objects = new Dictionary<ulong, DrawingObject>();
        static ulong lastId;

        static ulong Add(DrawingObject o)
        {
            Objects[++lastId] = o;
            return lastId;
        }

        public static unsafe ulong CreatePline(ref Point first, int count, bool closed)
        {
            var pts = new Point[count];
            fixed (Point* p = &first)
            {
                for (int i = 0; i < count; i++)
                {
                    pts[i] = p[i];
                }
            }
            var o = new DrawingObject { Kind = closed ? "closed pline" : "pline" };
            o.Sections.Add(pts);
            return Add(o);
        }

        public static void ObjectTransform_Z(ulong id, double angle)
        {
            foreach (var pts in Objects[id].Sections)
            {
                for (int i = 0; i < pts.Length; i++)
                {
                    pts[i] = new Point(pts[i].X * Math.Cos(angle) - pts[i].Y * Math.Sin(angle),
                        pts[i].X * Math.Sin(angle) + pts[i].Y * Math.Cos(angle), pts[i].Z);
                }
            }
        }

        public static void ObjectMove(ulong id, Point from, Point to)
        {
            foreach (var pts in Objects[id].Sections)
            {
                for (int i = 0; i < pts.Length; i++)
                {
                    pts[i] = new Point(pts[i].X + to.X - from.X, pts[i].Y + to.Y - from.Y, pts[i].Z + to.Z - from.Z);
                }
            }
        }

        public static unsafe ulong LoftSolid(ref ulong first, int count)
        {
            var solid = new DrawingObject { Kind = "solid" };
            fixed (ulong* ids = &first)
            {
                for (int i = 0; i < count; i++)
                {
                    foreach (var pts in Objects[ids[i]].Sections)
                    {
                        solid.Sections.Add((Point[])pts.Clone());
                    }
                }
            }
            return Add(solid);
        }

        public static void ObjectDelete(ulong id) => Objects.Remove(id);
    }

    public static class Tools
    {
        public static void AddXData(ulong id, string key, string value) => CCreateObject.Objects[id].XData.Add((key, value));

        public static void SetObjectColor(ulong id, byte r, byte g, byte b) => CCreateObject.Objects[id].Color = (r, g, b);
    }
}
