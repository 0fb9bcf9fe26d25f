/*
 * Reads a remembered-username record from a SQLite file in the documents folder and can delete
 * that record.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using SQLite;

namespace TalbeNex.Utility
{
    public class OldDataBase
    {
        readonly SQLiteAsyncConnection database;
        public OldDataBase()
        {
            // The second argument makes sqlite-net store DateTime values as ticks.
            database = new SQLiteAsyncConnection(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Data_SQLite2.db"), true);
        }
        public async Task<CV> GetUsernameAsync()
        {
            CV itemCV = new CV();

            // The row key is the encrypted form of a fixed item name, so it matches only rows
            // written with the same key through OldEncryption's deterministic cipher.
            var itemID = OldEncryption.Encrypt("ENCRYPTION_KEY_PLACEHOLDER", "LOGIN.USERNAME.RECORDAR");

            if (!string.IsNullOrEmpty(itemID))
            {
                try
                {
                    // FirstOrDefaultAsync returns null when no row matches, while a swallowed
                    // error leaves the empty CV. Callers can therefore get an empty CV, null, or
                    // the found row.
                    itemCV = await database.Table<CV>().Where(x => x.ItemID == itemID).FirstOrDefaultAsync();

                }
                catch (Exception)
                {
                }
            }
            return itemCV;
        }
        public async void DeleteUsernameAsync(CV itemCV)
        {
            try
            {
                await database.DeleteAsync(itemCV);
            }
            catch (Exception)
            {
            }
        }
    }

    [Table("CV")]
    public class CV
    {
        [PrimaryKey]
        public string ItemID { get; set; }
        public string Value { get; set; }
        public static void CheckTable()
        {
        }
    }
}
