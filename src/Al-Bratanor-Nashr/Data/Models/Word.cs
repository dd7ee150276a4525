/*
 * LiteDB document for one word, placing it by page, sura, aya, line and position, and giving its
 * text in several forms.
 */
using LiteDB;

namespace Al_Bratanor_Nashr.Data.Models;

public class Word
{
    /// <summary>
    /// BsonId(true) lets LiteDB generate the ObjectId on insert, so Id and WordID stay ordinary
    /// fields.
    /// </summary>
    [BsonId(true)] public ObjectId _id { get; set; }
    public long Id { get; set; }
    public long WordID { get; set; }
    /// <summary>
    /// Only PageNum and SuraNum are nullable; the other position fields always hold a number.
    /// </summary>
    public long? PageNum { get; set; }
    public long? SuraNum { get; set; }
    public long SuraStart { get; set; }
    public long SuraEnd { get; set; }
    public long AyaNum_MD1 { get; set; }
    public long AyaStart { get; set; }
    public long AyaEnd { get; set; }
    public long WordNum { get; set; }
    public long LineNum { get; set; }
    public string WordDic { get; set; } = null!;
    public string WordOthmani { get; set; } = null!;
    public string WordNoDic { get; set; } = null!;
    public string WordsPairs { get; set; } = null!;
    public long ArabicUnicode { get; set; }
    public long AyaId { get; set; }
    public long JuzNum { get; set; }
    public long HezbNum { get; set; }
    public long RobNum { get; set; }
    public long ThomnNum { get; set; }
    public long ImageNum { get; set; }
}
