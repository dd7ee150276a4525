/*
 * LiteDB document for one aya, holding its position numbers, page, sura and three text forms.
 */
using LiteDB;

namespace Al_Bratanor_Nashr.Data.Models;

public class Aya
{
    /// <summary>
    /// The nullable ObjectId is the document key, so Id is stored as an ordinary field, not as the
    /// LiteDB identifier.
    /// </summary>
    [BsonId]
    public ObjectId? _id { get; set; }
    public long Id { get; set; }
    public long JuzNumber { get; set; }
    public long HezbNumber { get; set; }
    public long RobNumber { get; set; }
    public long ThomnNumber { get; set; }
    public long PageNumber { get; set; }
    public long SuraId { get; set; }

    public required string SuraName { get; set; }
    public long AyaNumber { get; set; }

    public required string Text { get; set; } = default!;
    public required string OthmaniText { get; set; } = default!;
    public required string SearchText { get; set; } = default!;
}
