/*
 * Converts an HTML string into an RTF document. The text's own backslashes and braces are escaped
 * first. The input is then split into paragraphs on closing p tags, and each paragraph's dir
 * attribute sets its direction and alignment. Inside each paragraph, br tags become \line and
 * styled spans become RTF groups that carry font, size and color control words. ProcessSpans fills
 * the font and color dictionaries while the paragraphs are converted, and the \fN and \cfN indices
 * it writes point into tables built from those dictionaries. So the header is built only after the
 * last paragraph and placed in front of the body.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using System.Net;

namespace Al_Bratanor_Nashr.Helpers.Classes
{
    /// <summary>
    /// Holds no state between calls: each HtmlToRtf call creates its own font and color
    /// dictionaries and passes them down to the helpers.
    /// </summary>
    public static class HtmlToRtfConverter
    {
        /// <summary>
        /// Escapes the text, converts each paragraph into a \pard … \par line, then wraps the body
        /// with the header tables.
        /// </summary>
        public static string HtmlToRtf(string html)
        {
            // Null or empty input gives an empty string rather than an RTF document with empty
            // tables.
            if (string.IsNullOrEmpty(html))
            {
                return string.Empty;
            }

            // Escape the text's RTF special characters before any RTF control word is added
            html = html.Replace(@"\", @"\\").Replace("{", @"\{").Replace("}", @"\}");

            // Break into paragraph chunks
            var paragraphs = Regex.Split(html, @"(?i)</p\s*>")
                                  .Select(s => s.Trim())
                                  .Where(s => !string.IsNullOrEmpty(s))
                                  .ToList();

            // Tables
            var fonts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            // Keys are either a name or an "r,g,b" string. The order in which keys are added sets
            // both the colortbl order and the \cf index that ProcessSpans computes.
            var colors = new Dictionary<string, (int r, int g, int b)>(StringComparer.OrdinalIgnoreCase);

            // Precreate default font/colors
            AddFont(fonts, "Times New Roman");
            // Times New Roman becomes font 0, which is what \deff0 refers to. Black is stored
            // under the name "Black", but span colors are keyed by their "r,g,b" string, so a span
            // colored black adds a separate "0,0,0" entry.
            AddColor(colors, "Black", (0, 0, 0));

            // Holds the paragraph lines only. It is kept apart from the header because the tables
            // are not final until every span has been processed.
            var sb = new StringBuilder();
            // The split removes each closing tag. Text after the last closing tag becomes a chunk
            // of its own, and whitespace-only chunks were already dropped.
            foreach (var rawPara in paragraphs)
            {
                // find paragraph start tag
                var startMatch = Regex.Match(rawPara, @"(?i)^\s*<p\b([^>]*)>", RegexOptions.Singleline);
                // A chunk that does not begin with a p tag (for example, bare text before the
                // first paragraph) gets empty attributes and so a plain \pard. Any tags it
                // contains are removed later when ProcessSpans strips tags.
                var attrs = startMatch.Success ? startMatch.Groups[1].Value : string.Empty;
                var inner = startMatch.Success ? rawPara.Substring(startMatch.Length) : rawPara;

                // direction detection (dir="rtl"/"ltr")
                bool isRtl = Regex.IsMatch(attrs, @"(?i)\bdir\s*=\s*['""]?rtl['""]?");
                // If both values somehow match, rtl wins, because the prefix checks isRtl first.
                bool isLtr = Regex.IsMatch(attrs, @"(?i)\bdir\s*=\s*['""]?ltr['""]?");

                // replace <br> with \line inside paragraph before processing spans
                inner = Regex.Replace(inner, @"(?i)<br\s*/?>", @"\line", RegexOptions.Singleline);

                // process inner HTML spans and convert to RTF inline formatting
                string rtfInner = ProcessSpans(inner, fonts, colors);

                // \pard resets paragraph properties inherited from the previous paragraph. The
                // space after the prefix ends the last control word, so the text that follows is
                // not read as part of it. The \line inserted above contains no angle brackets, so
                // it survives the tag stripping in ProcessSpans.
                string prefix = isRtl ? @"\pard\rtlpar\qr" : (isLtr ? @"\pard\ltrpar\ql" : @"\pard");

                // paragraph: use prefix + inline rtf + paragraph terminator \par
                sb.AppendLine(prefix + " " + rtfInner + @" \par");
            }

            // Build font & color tables
            string fonttbl = BuildFontTable(fonts);
            // The tables are built here rather than before the loop because AddFont and AddColor
            // may have added entries while the paragraphs were processed.
            string colortbl = BuildColorTable(colors);

            var rtf = new StringBuilder();
            // \deff0 makes font 0, the Times New Roman entry added first, the default for text
            // with no \f word.
            rtf.Append(@"{\rtf1\ansi\deff0");
            rtf.Append(fonttbl);
            rtf.Append(colortbl);
            rtf.Append(@"\viewkind4\uc1 ");
            rtf.Append(sb.ToString());
            // Closes the document group opened by {\rtf1.
            rtf.Append('}');

            return rtf.ToString();
        }

        // ---------- helpers ----------

        private static int AddFont(Dictionary<string, int> fonts, string fontName)
        {
            // A blank name maps to the default font, so it returns index 0 instead of creating an
            // empty table entry.
            if (string.IsNullOrWhiteSpace(fontName)) fontName = "Times New Roman";
            if (!fonts.TryGetValue(fontName, out var idx))
            {
                // The index is the count before insertion, so fonts are numbered 0, 1, 2… in the
                // order first seen. Because lookups ignore case, "Arial" followed later by "arial"
                // both return 1.
                idx = fonts.Count;
                fonts[fontName] = idx;
            }
            return idx;
        }

        /// <summary>
        /// For example, (255, 0, 0) becomes "255,0,0". Equal RGB values always give the same key,
        /// so a repeated color reuses its entry.
        /// </summary>
        private static string ColorKey((int r, int g, int b) rgb) => $"{rgb.r},{rgb.g},{rgb.b}";

        /// <summary>
        /// When keyOrName is null, the key falls back to the RGB string. An existing key keeps its
        /// first value and is never overwritten, so its index stays stable.
        /// </summary>
        private static void AddColor(Dictionary<string, (int r, int g, int b)> colors, string keyOrName, (int r, int g, int b) rgb)
        {
            var key = keyOrName ?? ColorKey(rgb);
            if (!colors.ContainsKey(key)) colors[key] = rgb;
        }

        private static string BuildFontTable(Dictionary<string, int> fonts)
        {
            var sb = new StringBuilder();
            sb.Append(@"{\fonttbl");
            // Entries are sorted by index so that each \fN entry matches the index AddFont
            // returned for it.
            foreach (var kv in fonts.OrderBy(kv => kv.Value))
            {
                // A semicolon ends a fonttbl entry, so it is removed from the name, and a
                // backslash is doubled so it is not read as a control word.
                var fontName = kv.Key.Replace("\\", @"\\").Replace(";", "");
                // For example, index 1 and Arial produce {\f1 Arial;}.
                sb.Append(@"{\f").Append(kv.Value).Append(' ').Append(fontName).Append(";}");
            }
            sb.Append('}');
            return sb.ToString();
        }

        private static string BuildColorTable(Dictionary<string, (int r, int g, int b)> colors)
        {
            // default 'auto' + entries
            var sb = new StringBuilder();
            // The lone ';' is an empty entry at index 0, meaning automatic color, so dictionary
            // entries start at index 1.
            sb.Append(@"{\colortbl ;"); // first entry = auto
            // This follows the dictionary's enumeration order, which the Keys-based index in
            // ProcessSpans assumes is the same.
            foreach (var rgb in colors.Values)
            {
                // For example, (255, 128, 0) produces \red255\green128\blue0;.
                sb.Append(@"\red").Append(rgb.r).Append(@"\green").Append(rgb.g).Append(@"\blue").Append(rgb.b).Append(';');
            }
            sb.Append('}');
            return sb.ToString();
        }

        // Processes inner HTML: finds spans with inline styles, replaces them with RTF formatting,
        // then removes any remaining HTML tags, decodes the text and escapes unicode/newlines safely.
        private static string ProcessSpans(string htmlFragment, Dictionary<string, int> fonts, Dictionary<string, (int r, int g, int b)> colors)
        {
            // We'll run a simple loop replacing innermost spans first to keep nesting sane.
            string curr = htmlFragment;
            // Each pass rewrites every innermost span at once, so the cap of 100 limits nesting
            // depth, not span count. Spans nested deeper than that are later removed as plain
            // tags, and their formatting is lost.
            int guard = 0;
            // The content may not contain another span opening, so only innermost spans match. For
            // <span a><span b>x</span></span>, the first pass gives <span a>{…x}</span> and the
            // second gives {…{…x}}.
            while (guard++ < 100 && Regex.IsMatch(curr, @"(?i)<span\b([^>]*)>((?:(?!<span\b).)*?)</span>", RegexOptions.Singleline))
            {
                curr = Regex.Replace(curr, @"(?i)<span\b([^>]*)>((?:(?!<span\b).)*?)</span>", match =>
                {
                    // Group 1 is the tag's raw attribute text and group 2 is the content, which
                    // may already hold {…} groups from earlier passes.
                    var attrs = match.Groups[1].Value;
                    var content = match.Groups[2].Value;

                    // extract style attribute
                    var styleMatch = Regex.Match(attrs, @"(?i)style\s*=\s*[""]([^""]*)[""]");
                    // Only a double-quoted style attribute is read. A single-quoted or missing
                    // style leaves every property null, and the span becomes a bare {content}
                    // group.
                    string style = styleMatch.Success ? styleMatch.Groups[1].Value : string.Empty;

                    // A property that stays null emits no control word, so the text keeps whatever
                    // font, size or color the enclosing group sets.
                    string fontFamily = null;
                    double? fontSizePt = null;
                    string colorVal = null;

                    if (!string.IsNullOrEmpty(style))
                    {
                        // Each declaration is split at its first colon only. Repeated properties
                        // overwrite earlier ones, so the last declaration wins.
                        var parts = style.Split(';', StringSplitOptions.RemoveEmptyEntries);
                        foreach (var p in parts)
                        {
                            var kv = p.Split(':', 2);
                            if (kv.Length != 2) continue;
                            // Property names are matched case-insensitively, but values keep their
                            // original case.
                            var k = kv[0].Trim().ToLowerInvariant();
                            var v = kv[1].Trim();

                            if (k == "font-family")
                            {
                                // Only the first family is used, with quotes removed: "'Segoe UI',
                                // Arial" gives Segoe UI.
                                fontFamily = v.Split(',').FirstOrDefault()?.Trim().Trim('\'', '"');
                            }
                            else if (k == "font-size")
                            {
                                // Only pt sizes are recognized. "12px" or "1em" leave the size
                                // unset. The match is unanchored, so "10.5pt" yields 10.5.
                                var m = Regex.Match(v, @"(?i)(\d+(\.\d+)?)\s*pt");
                                // Invariant culture parses the dot as the decimal point whatever
                                // the machine's culture is.
                                if (m.Success && double.TryParse(m.Groups[1].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var sz))
                                {
                                    fontSizePt = sz;
                                }
                            }
                            else if (k == "color")
                            {
                                colorVal = v;
                            }
                        }
                    }

                    // Build RTF prefix for this span
                    var rtfPrefix = new StringBuilder();

                    // font
                    if (!string.IsNullOrEmpty(fontFamily))
                    {
                        // Registers the font in the dictionary shared with the other paragraphs,
                        // then writes the returned index.
                        var f = AddFont(fonts, fontFamily);
                        rtfPrefix.Append(@"\f").Append(f).Append(' ');
                    }

                    // size: pt -> half-points
                    if (fontSizePt.HasValue)
                    {
                        // \fs takes half-points: 10.5pt gives 21. Math.Round rounds halves to
                        // even, so 11.25pt gives 22.5, which becomes 22.
                        int halfPoints = (int)Math.Round(fontSizePt.Value * 2.0);
                        rtfPrefix.Append(@"\fs").Append(halfPoints).Append(' ');
                    }

                    // color: parse #RRGGBB or named colors via NamedColorToRgb
                    if (!string.IsNullOrEmpty(colorVal))
                    {
                        (int r, int g, int b) rgb = (0, 0, 0);
                        string key = null;
                        // Six hex digits anywhere in the value match, with or without '#'.
                        // Three-digit forms like "#f00" or rgb(...) do not match and fall through
                        // to the named lookup.
                        var m = Regex.Match(colorVal, @"#?([0-9a-fA-F]{6})");
                        if (m.Success)
                        {
                            var hex = m.Groups[1].Value;
                            // Each pair is read as base 16. For "FF8000", FF gives 255, 80 gives
                            // 128 and 00 gives 0.
                            rgb.r = Convert.ToInt32(hex.Substring(0, 2), 16);
                            rgb.g = Convert.ToInt32(hex.Substring(2, 2), 16);
                            rgb.b = Convert.ToInt32(hex.Substring(4, 2), 16);
                            key = ColorKey(rgb);
                        }
                        else
                        {
                            // named colors
                            var named = NamedColorToRgb(colorVal.Trim());
                            // A known name uses the same "r,g,b" key as a hex value, so "red" and
                            // "#FF0000" share one table entry.
                            if (named.HasValue)
                            {
                                rgb = named.Value;
                                key = ColorKey(rgb);
                            }
                            else
                            {
                                // fallback black
                                rgb = (0, 0, 0);
                                // Unrecognized values still emit a color word, set to black,
                                // rather than leaving the color unchanged.
                                key = ColorKey(rgb);
                            }
                        }

                        AddColor(colors, key, rgb);
                        // colors index = list index + 1 (first '' is auto index 0)
                        var colorIdx = colors.Keys.ToList().IndexOf(key) + 1; // +1 to match colortbl with leading auto entry
                        // For example, if only "Black" is present, a red span adds "255,0,0" at
                        // position 1 and writes \cf2.
                        rtfPrefix.Append(@"\cf").Append(colorIdx).Append(' ');
                    }

                    // Return a group of the rtf prefix and the inner content (which may contain nested
                    // formatting), so that the formatting ends with the span
                    return "{" + rtfPrefix.ToString() + content + "}";
                }, RegexOptions.Singleline);
            }

            // after processing spans, remove any remaining HTML tags, then decode the text (handle encoded HTML)
            var cleaned = WebUtility.HtmlDecode(Regex.Replace(curr, @"<[^>]+>", string.Empty));

            // convert newlines and escape unicode (the RTF special chars were escaped in HtmlToRtf)
            cleaned = ConvertHtmlTextToRtf(cleaned);

            // The result is plain RTF for the paragraph body. Decoded entities are not escaped
            // again here.
            return cleaned;
        }

        private static string ConvertHtmlTextToRtf(string text)
        {
            // An empty fragment makes the paragraph come out as a prefix, spaces and \par with no
            // text.
            if (string.IsNullOrEmpty(text)) return string.Empty;

            // Temporarily protect RTF \line tokens
            text = text.Replace(@"\line", "\u0001LINE_TOKEN\u0001");

            // collapse whitespace: convert newlines to spaces but preserve explicit RTF \line behavior
            text = Regex.Replace(text, @"\s+", " "); // collapse repeated whitespace (but leaves content intact)

            // restore the \line tokens (single backslash)
            text = text.Replace("\u0001LINE_TOKEN\u0001", @"\line ");

            // Escape unicode; RTF control characters pass through unchanged
            var sb = new StringBuilder();
            // Each \line now ends with a space that closes the control word, so following letters
            // are not read as part of it. All other whitespace has become single spaces.
            foreach (var ch in text)
            {
                // keep backslash and braces as they are (RTF control words and groups from span
                // processing, and the text's own, escaped in HtmlToRtf)
                if (ch == '\\' || ch == '{' || ch == '}')
                {
                    // These characters pass through unchanged because the text's own were already
                    // escaped in HtmlToRtf. Escaping them again would break the control words and
                    // groups built in ProcessSpans.
                    sb.Append(ch);
                    continue;
                }

                // handle newline chars (shouldn't exist because we collapsed) — just in case:
                if (ch == '\n' || ch == '\r')
                {
                    // The \s+ collapse above has already replaced every CR and LF, so this branch
                    // only acts as a guard.
                    sb.Append(' ');
                    continue;
                }

                int code = ch;
                if (code > 127)
                {
                    // RTF unicode: \uN? where N is a signed 16-bit decimal
                    int signed = code <= 32767 ? code : code - 65536;
                    sb.Append(@"\u").Append(signed.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append('?');
                }
                else
                {
                    sb.Append(ch);
                }
            }

            // Any \line in the input comes back with its trailing space.
            return sb.ToString();
        }

        // Map some common CSS/HTML named colors to (r,g,b). Return null if unknown.
        private static (int r, int g, int b)? NamedColorToRgb(string name)
        {
            // Returning null makes the caller fall back to black.
            if (string.IsNullOrWhiteSpace(name)) return null;
            // Lowercasing makes the lookup case-insensitive, so "DarkBlue" matches "darkblue".
            name = name.Trim().ToLowerInvariant();

            // Aliases such as aqua and cyan, or fuchsia and magenta, map to the same RGB value and
            // so share a color table entry.
            return name switch
            {
                "aqua" => (0, 255, 255),
                "aquamarine" => (127, 255, 212),
                "azure" => (240, 255, 255),
                "beige" => (245, 245, 220),
                "bisque" => (255, 228, 196),
                "black" => (0, 0, 0),
                "blanchedalmond" => (255, 235, 205),
                "blue" => (0, 0, 255),
                "blueviolet" => (138, 43, 226),
                "brown" => (165, 42, 42),
                "burlywood" => (222, 184, 135),
                "cadetblue" => (95, 158, 160),
                "chartreuse" => (127, 255, 0),
                "chocolate" => (210, 105, 30),
                "coral" => (255, 127, 80),
                "cornflowerblue" => (100, 149, 237),
                "cornsilk" => (255, 248, 220),
                "crimson" => (220, 20, 60),
                "cyan" => (0, 255, 255),
                "darkblue" => (0, 0, 139),
                "darkcyan" => (0, 139, 139),
                "darkgoldenrod" => (184, 134, 11),
                "darkgray" => (169, 169, 169),
                "darkgreen" => (0, 100, 0),
                "darkkhaki" => (189, 183, 107),
                "darkmagenta" => (139, 0, 139),
                "darkolivegreen" => (85, 107, 47),
                "darkorange" => (255, 140, 0),
                "darkorchid" => (153, 50, 204),
                "darkred" => (139, 0, 0),
                "darksalmon" => (233, 150, 122),
                "darkseagreen" => (143, 188, 143),
                "darkslateblue" => (72, 61, 139),
                "darkslategray" => (47, 79, 79),
                "darkturquoise" => (0, 206, 209),
                "darkviolet" => (148, 0, 211),
                "deeppink" => (255, 20, 147),
                "deepskyblue" => (0, 191, 255),
                "dimgray" => (105, 105, 105),
                "dodgerblue" => (30, 144, 255),
                "firebrick" => (178, 34, 34),
                "floralwhite" => (255, 250, 240),
                "forestgreen" => (34, 139, 34),
                "fuchsia" => (255, 0, 255),
                "gainsboro" => (220, 220, 220),
                "ghostwhite" => (248, 248, 255),
                "gold" => (255, 215, 0),
                "goldenrod" => (218, 165, 32),
                "gray" => (128, 128, 128),
                "green" => (0, 128, 0),
                "greenyellow" => (173, 255, 47),
                "honeydew" => (240, 255, 240),
                "hotpink" => (255, 105, 180),
                "indianred" => (205, 92, 92),
                "indigo" => (75, 0, 130),
                "ivory" => (255, 255, 240),
                "khaki" => (240, 230, 140),
                "lavender" => (230, 230, 250),
                "lavenderblush" => (255, 240, 245),
                "lawngreen" => (124, 252, 0),
                "lemonchiffon" => (255, 250, 205),
                "lightblue" => (173, 216, 230),
                "lightcoral" => (240, 128, 128),
                "lightcyan" => (224, 255, 255),
                "lightgoldenrodyellow" => (250, 250, 210),
                "lightgray" => (211, 211, 211),
                "lightgreen" => (144, 238, 144),
                "lightpink" => (255, 182, 193),
                "lightsalmon" => (255, 160, 122),
                "lightseagreen" => (32, 178, 170),
                "lightskyblue" => (135, 206, 250),
                "lightslategray" => (119, 136, 153),
                "lightsteelblue" => (176, 196, 222),
                "lightyellow" => (255, 255, 224),
                "lime" => (0, 255, 0),
                "limegreen" => (50, 205, 50),
                "linen" => (250, 240, 230),
                "magenta" => (255, 0, 255),
                "maroon" => (128, 0, 0),
                "mediumaquamarine" => (102, 205, 170),
                "mediumblue" => (0, 0, 205),
                "mediumorchid" => (186, 85, 211),
                "mediumpurple" => (147, 112, 219),
                "mediumseagreen" => (60, 179, 113),
                "mediumslateblue" => (123, 104, 238),
                "mediumspringgreen" => (0, 250, 154),
                "mediumturquoise" => (72, 209, 204),
                "mediumvioletred" => (199, 21, 133),
                "midnightblue" => (25, 25, 112),
                "mintcream" => (245, 255, 250),
                "mistyrose" => (255, 228, 225),
                "moccasin" => (255, 228, 181),
                "navajowhite" => (255, 222, 173),
                "navy" => (0, 0, 128),
                "oldlace" => (253, 245, 230),
                "olive" => (128, 128, 0),
                "olivedrab" => (107, 142, 35),
                "orange" => (255, 165, 0),
                "orangered" => (255, 69, 0),
                "orchid" => (218, 112, 214),
                "palegoldenrod" => (238, 232, 170),
                "palegreen" => (152, 251, 152),
                "paleturquoise" => (175, 238, 238),
                "palevioletred" => (219, 112, 147),
                "papayawhip" => (255, 239, 213),
                "peachpuff" => (255, 218, 185),
                "peru" => (205, 133, 63),
                "pink" => (255, 192, 203),
                "plum" => (221, 160, 221),
                "powderblue" => (176, 224, 230),
                "purple" => (128, 0, 128),
                "red" => (255, 0, 0),
                "rosybrown" => (188, 143, 143),
                "royalblue" => (65, 105, 225),
                "saddlebrown" => (139, 69, 19),
                "salmon" => (250, 128, 114),
                "sandybrown" => (244, 164, 96),
                "seagreen" => (46, 139, 87),
                "seashell" => (255, 245, 238),
                "sienna" => (160, 82, 45),
                "silver" => (192, 192, 192),
                "skyblue" => (135, 206, 235),
                "slateblue" => (106, 90, 205),
                "slategray" => (112, 128, 144),
                "snow" => (255, 250, 250),
                "springgreen" => (0, 255, 127),
                "steelblue" => (70, 130, 180),
                "tan" => (210, 180, 140),
                "teal" => (0, 128, 128),
                "thistle" => (216, 191, 216),
                "tomato" => (255, 99, 71),
                "turquoise" => (64, 224, 208),
                "violet" => (238, 130, 238),
                "wheat" => (245, 222, 179),
                "white" => (255, 255, 255),
                "whitesmoke" => (245, 245, 245),
                "yellow" => (255, 255, 0),
                "yellowgreen" => (154, 205, 50),
                _ => null
            };
        }
    }
}
