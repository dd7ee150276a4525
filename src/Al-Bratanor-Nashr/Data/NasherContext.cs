/*
 * Opens the LiteDB file in the app data directory and exposes its named collections; disposing the
 * context closes the database.
 */
using LiteDB;
using Al_Bratanor_Nashr.Data.Models;

namespace Al_Bratanor_Nashr.Data;

public class NasherContext : IDisposable
{
    private readonly LiteDatabase _db;
    /// <summary>
    /// The path is fixed, so every instance opens the same qurandb.db file.
    /// </summary>
    public NasherContext()
    {
        var dbPath = Path.Combine(FileSystem.AppDataDirectory, "qurandb.db");
        _db = new LiteDatabase(dbPath);
    }

    /// <summary>
    /// Each access calls GetCollection again, and the explicit name keeps the stored collection
    /// independent of the class name.
    /// </summary>
    public virtual ILiteCollection<Sura> Suras => _db.GetCollection<Sura>("Suras");
    public virtual ILiteCollection<Aya> Ayas => _db.GetCollection<Aya>("Ayas");
    public virtual ILiteCollection<QuranPage> QuranPages => _db.GetCollection<QuranPage>("QuranPages");
    public virtual ILiteCollection<Juz> Juzes => _db.GetCollection<Juz>("Juzes");
    public virtual ILiteCollection<Word> Words => _db.GetCollection<Word>("Words");

    public void Dispose()
    {
        _db.Dispose();
        GC.SuppressFinalize(this);
    }
}
