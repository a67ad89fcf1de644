/*
 * Tests ResultDB against the cardId.db store it keeps in the current directory, which TempFolder
 * makes a fresh folder for each test. Put writes rows with chosen times straight through
 * SqliteHelper, so the order and range checks do not depend on the clock.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using LibrarySqlite;
using ResultManage;
using Xunit;

namespace LibraryTests
{
    public class ResultDBTests : TempFolder
    {
        // Puts a row with a chosen time, as InserData stamps the current second.
        private void Put(string id, string createtime)
        {
            SqliteHelper sqlite = new SqliteHelper(Path.Combine(Dir, "cardId.db"));
            // Exactly one row must change; -1 would mean the insert failed, so the table must
            // already exist and each test constructs ResultDB before calling Put.
            Assert.Equal(1, sqlite.ExecuteNonQuery("INSERT INTO cardIdtable(cardId,createtime) VALUES(@cardId,@createtime)",
                new[] { new SQLiteParameter("@cardId", id), new SQLiteParameter("@createtime", createtime) }));
        }

        [Fact]
        public void OpeningAgainKeepsTheStoreInTheWorkingDirectory()
        {
            new ResultDB().InserData("A1");
            Assert.True(File.Exists(Path.Combine(Dir, "cardId.db")));
            ResultDB again = new ResultDB();
            // A second instance still finds the number, so opening the store does not wipe
            // existing data.
            Assert.True(again.IsHaveId("A1"));
        }

        [Fact]
        public void InserDataReplacesTheSameNumberWithTheTimeMoved()
        {
            ResultDB db = new ResultDB();
            Put("A1", "20000101000000");
            // Inserting an existing number still reports one row and leaves one row, now with a
            // new time.
            Assert.Equal(1, db.InserData("A1"));
            Assert.Equal(1, db.GetCount());
            Assert.NotEqual("20000101000000", db.Getids(0, 10).Single()[1]);
        }

        [Fact]
        public void IsHaveIdIgnoresCaseAndFindsNoUnknownEmptyOrNullNumber()
        {
            ResultDB db = new ResultDB();
            db.InserData("ab12");
            Assert.True(db.IsHaveId("AB12"));
            Assert.False(db.IsHaveId("zz"));
            Assert.False(db.IsHaveId(""));
            // A null number gives false instead of throwing.
            Assert.False(db.IsHaveId(null));
        }

        [Fact]
        public void GetCountCountsTheNumbers()
        {
            ResultDB db = new ResultDB();
            Assert.Equal(0, db.GetCount());
            db.InserData("A1");
            db.InserData("A2");
            Assert.Equal(2, db.GetCount());
        }

        [Fact]
        public void GetIdsGivesTheHeaderThenTheRowsStrictlyBetweenTheBounds()
        {
            ResultDB db = new ResultDB();
            Put("A1", "20240101000000");
            Put("A2", "20240102000000");
            Put("A3", "20240103000000");
            // Both bounds are exclusive: A1 and A3 sit exactly on them and are left out, and the
            // header row comes first.
            var rows = db.getIds("20240101000000", "20240103000000");
            Assert.Equal(new[] { "id", "录入时间" }, rows[0]);
            Assert.Equal(new[] { "A2", "20240102000000" }, rows.Skip(1).Single());
        }

        [Fact]
        public void GetidsPagesNewestFirst()
        {
            ResultDB db = new ResultDB();
            Put("A1", "20240101000000");
            Put("A2", "20240102000000");
            Put("A3", "20240103000000");
            Put("A4", "20240104000000");
            // Newest first the order is A4, A3, A2, A1; skipping 1 and taking 2 gives A3, A2, so
            // the arguments are offset then count.
            Assert.Equal(new[] { "A3", "A2" }, db.Getids(1, 2).Select(r => r[0]));
        }

        [Fact]
        public void DeleteIdReturnsTheRowsDeleted()
        {
            ResultDB db = new ResultDB();
            db.InserData("A1");
            Assert.Equal(1, db.DeleteId("A1"));
            // Deleting a number that is gone returns 0, not an error.
            Assert.Equal(0, db.DeleteId("A1"));
        }

        [Fact]
        public void ClearDataEmptiesTheStoreThatStillRecords()
        {
            ResultDB db = new ResultDB();
            db.InserData("A1");
            db.ClearData();
            Assert.Equal(0, db.GetCount());
            // The table survives ClearData, so inserting afterwards still writes one row.
            Assert.Equal(1, db.InserData("A2"));
        }
    }
}
