// Does the host program's part: reads one segment, one key=value a line, draws it with the
// Z_PZ drawer and prints what is left in the drawing.
using MainFormWithIterface;
using Mrx.Plugin;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

static class Program
{
    static void Main(string[] args)
    {
        // Without a byte-order mark, so the output begins with the first line of text; the UTF-8
        // still prints non-ASCII keys.
        Console.OutputEncoding = new UTF8Encoding(false);
        IDrawMethod drawer = new DrawMethod_Z_PZ.DrawMethod_Z_PZ();
        // Nothing is drawn yet: the call only returns the supported types and the delegate that
        // does the drawing.
        var (types, draw) = drawer.DrawMethod();
        Console.WriteLine("draws: " + string.Join(", ", types));

        var s = new Dictionary<string, string>();
        var d = new Dictionary<string, double>();
        foreach (var line in File.ReadAllLines(args[0]).Where(l => l.Contains("=")))
        {
            // Splits at the first '=', so "a=b=c" gives key "a" and value "b=c"; lines without '='
            // were filtered out, and a repeated key keeps its last value.
            var key = line.Substring(0, line.IndexOf('=')).Trim();
            var value = line.Substring(line.IndexOf('=') + 1).Trim();
            // Invariant culture reads "2.5" the same in any locale; a value like "#FF8000" fails
            // to parse and goes to the string map.
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
            {
                d[key] = number;
            }
            else
            {
                s[key] = value;
            }
        }
        draw(s, d, new List<ulong>());

        // Only the objects still in the static drawing after the draw are printed.
        foreach (var item in CCreateObject.Objects)
        {
            Console.WriteLine($"object {item.Key}: {item.Value.Kind}, colour {item.Value.Color}");
            foreach (var section in item.Value.Sections)
            {
                Console.WriteLine("  section: " + string.Join(" ", section.Select(p => FormattableString.Invariant($"({p.X:0.###}, {p.Y:0.###}, {p.Z:0.###})"))));
            }
            foreach (var (key, value) in item.Value.XData)
            {
                Console.WriteLine($"  {key} = {value}");
            }
        }
    }
}
