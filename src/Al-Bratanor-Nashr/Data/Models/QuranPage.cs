/*
 * LiteDB document for one page, carrying juz, hezb, rob and thomn numbers, a sura reference, and
 * the page text with a separate search form.
 */
using LiteDB;

namespace Al_Bratanor_Nashr.Data.Models
{
    public class QuranPage
    {
        /// <summary>
        /// The ObjectId field is the document key, so Id is stored as an ordinary field.
        /// </summary>
        [BsonId]
        public ObjectId? _id { get; set; }

        public long Id { get; set; }

        public long JuzNumber { get; set; }
        public required string JuzUnicode { get; set; } = default!;

        public long HezbNumber { get; set; }
        public long RobNumber { get; set; }
        public long ThomnNumber { get; set; }

        public long SuraId { get; set; }
        public required string SuraUnicode { get; set; } = default!;

        public required string Text { get; set; } = default!;
        public required string SearchText { get; set; } = default!;
    }
}
