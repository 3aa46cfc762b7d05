using SQLite;

namespace NetMauiDocxResumeCreator.Constants;
public static class DatabaseConstant
{
    public const string DatabaseFilename = "resume.db3";

    public const SQLite.SQLiteOpenFlags Flags =
        // open the database in read/write mode
        SQLite.SQLiteOpenFlags.ReadWrite |
        // create the database if it doesn't exist
        SQLite.SQLiteOpenFlags.Create |
        // use shared cache mode
        SQLite.SQLiteOpenFlags.SharedCache;
    /// <summary>
    /// Recomputed on every access; the file sits in this app's own data folder, kept across
    /// restarts.
    /// </summary>
    public static string DatabasePath =>
        Path.Combine(FileSystem.AppDataDirectory, DatabaseFilename);
}
