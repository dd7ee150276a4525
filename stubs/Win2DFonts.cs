/*
 * Stand-in for Win2D's font set (Microsoft.Graphics.Canvas.Text): the system's font faces as
 * fontconfig lists them (fc-list), each with its family name (key en-us) and its character set,
 * from which GetGlyphIndices answers 0 for a character the face lacks.
 */
using System.Diagnostics;
using System.Globalization;

namespace Microsoft.Graphics.Canvas.Text
{
    public sealed class CanvasFontSet
    {
        CanvasFontSet(IReadOnlyList<CanvasFontFace> fonts) => Fonts = fonts;

        public IReadOnlyList<CanvasFontFace> Fonts { get; }

        public static CanvasFontSet GetSystemFontSet()
        {
            var start = new ProcessStartInfo("fc-list") { RedirectStandardOutput = true, UseShellExecute = false };
            start.ArgumentList.Add("--format=%{family[0]}\t%{charset}\n");
            using var fcList = Process.Start(start)!;
            var lines = fcList.StandardOutput.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries);
            fcList.WaitForExit();
            return new CanvasFontSet(lines.Select(line => line.Split('\t')).Where(parts => parts.Length == 2)
                .Select(parts => new CanvasFontFace(parts[0], parts[1])).ToList());
        }
    }

    public sealed class CanvasFontFace
    {
        readonly List<(uint First, uint Last)> _ranges = [];

        internal CanvasFontFace(string family, string charset)
        {
            FamilyNames = new Dictionary<string, string> { ["en-us"] = family };
            foreach (var range in charset.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                var bounds = range.Split('-');
                _ranges.Add((uint.Parse(bounds[0], NumberStyles.HexNumber), uint.Parse(bounds[^1], NumberStyles.HexNumber)));
            }
        }

        public IReadOnlyDictionary<string, string> FamilyNames { get; }

        /// <summary>For each character, its place among the face's characters counted from 1, or 0 where the face lacks it.</summary>
        public int[] GetGlyphIndices(uint[] unicodes) => unicodes.Select(GlyphIndex).ToArray();

        int GlyphIndex(uint unicode)
        {
            var before = 0u;
            foreach (var (first, last) in _ranges)
            {
                if (unicode >= first && unicode <= last)
                    return (int)(before + unicode - first + 1);
                before += last - first + 1;
            }
            return 0;
        }
    }
}
