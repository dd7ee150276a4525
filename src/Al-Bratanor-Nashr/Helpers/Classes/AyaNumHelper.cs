/*
 * Picks the glyph code for a word's verse-number marker. Normally this is the word's ArabicUnicode
 * plus one. Words whose page, AyaNum_MD1 and line match an entry in the correction list get a
 * fixed code instead.
 */
using Al_Bratanor_Nashr.Data.Models;

namespace Al_Bratanor_Nashr.Helpers.Classes;

/// <summary>
/// Helper class to fix aya number display issues for special ayas in the Quran.
/// Some ayas have incorrect aya numbers in the database that need to be corrected for proper display.
/// </summary>
internal static class AyaNumHelper
{
    /// <summary>
    /// Array of aya numbers that need special correction to display the correct number.
    /// Format: "pageNum_wordAyaNumMD1_lineNum"
    /// </summary>
    private static string[] AyaNumCorrections =["39_241_12",
"46_272_13",
"55_43_11",
"57_58_11",
"67_139_12",
"70_155_10",
"84_36_13",
"111_23_11",
"116_52_12",
"125_108_10",
"152_18_9",
"160_78_12",
"166_135_11",
"205_117_12",
"218_86_10",
"243_67_10",
"262_11_12",
"286_45_10",
"299_49_11",
"326_46_11",
"335_27_12",
"345_53_11",
"355_36_11",
"370_61_11",
"377_222_10",
"387_10_11",
"399_19_11",
"411_56_10",
"432_29_10",
"448_45_10",
"451_120_12",
"461_12_10",
"467_67_11",
"481_35_11",
"493_40_11",
"494_53_10",
"496_83_11",
"523_13_12",
"524_31_11",
"530_32_10",
"532_17_11",
"538_23_13",
"562_2_11",
"574_35_10",
"586_16_12",
"587_42_11",
"588_21_12",
"590_27_10",
"591_8_12",
"600_8_12",
"605_13_12"
];

    /// <summary>
    /// Determines the correct aya code for a word, applying special corrections if needed.
    /// </summary>
    /// <param name="word">The word object containing aya information.</param>
    /// <returns>The corrected aya code as a long integer. Defaults to ArabicUnicode + 1 unless correction is needed.</returns>
    internal static long GetAyaCode(Word word)
    {
        long displayLayoutCode = word.ArabicUnicode + 1;

        string search = $"{word.PageNum}_{word.AyaNum_MD1}_{word.LineNum}";

        // A linear exact string match over the list. With no match the default stands, so an
        // ArabicUnicode of 64000 returns 64001.
        var matchingCode = AyaNumCorrections.FirstOrDefault(c => c == search);
        if (matchingCode != null)
        {
            displayLayoutCode = 64467;
        }

        return displayLayoutCode;
    }
}
