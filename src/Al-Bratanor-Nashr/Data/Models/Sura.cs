/*
 * LiteDB document for a sura, holding its names, page number, aya count and a type code.
 */
using LiteDB;

namespace Al_Bratanor_Nashr.Data.Models;

public class Sura
{
    [BsonId]
    public ObjectId? _id { get; set; }
    public long Id { get; set; }
    public required string Name { get; set; } = default!;
    public required string UnicodeName { get; set; } = default!;
    /// <summary>
    /// Being required, these members must be set in every object initializer even though they have
    /// default! initializers.
    /// </summary>
    public required long PageNum { get; set; } = default!;
    public required long AyaCount { get; set; } = default!;
    public required long type { get; set; } = default!;
}
