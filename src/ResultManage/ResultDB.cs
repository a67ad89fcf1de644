/*
 * Keeps card IDs with a creation timestamp in a local SQLite file and reads them back as string
 * arrays. The ResultDB constructor fixes the database path, creates the file if it is missing and
 * issues a CREATE TABLE each time it runs. Each later method opens its own SqliteHelper on that
 * path and runs one statement. Timestamps are stored as fourteen-digit yyyyMMddHHmmss strings, so
 * the range filter and the newest-first ordering compare plain text that sorts in time order.
 * ResultStruct is an unrelated holder of sample fields that ResultDB never uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using LibrarySqlite;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.SQLite;

namespace ResultManage
{
    public class ResultDB
    {
        private string _dbPath;
        private string _tableName;
        public ResultDB()
        {
            // CurrentDirectory is the process working directory, which need not be the
            // executable's folder, so a different launch directory reads a different cardId.db.
            _dbPath = Path.Combine(System.Environment.CurrentDirectory, "cardId.db");
            if (!File.Exists(_dbPath))
                SqliteHelper.CreateDB(_dbPath);
            _tableName = "cardIdtable";
           SqliteHelper sqlite = new SqliteHelper(_dbPath);
            // NOCASE on the primary key makes IDs differing only in letter case the same key,
            // which affects lookup, delete and replace alike.
            string strsql = "CREATE TABLE " + _tableName + "(cardId varchar(50) COLLATE NOCASE ,createtime varchar(50), PRIMARY KEY(cardId))";
            sqlite.ExecuteNonQuery(strsql, null);

           
        }
        public List<string[]> getIds(string startTime,string endTime)
        {
            // Both bounds are strict, so a row stamped exactly at startTime or endTime is left
            // out. A null bound becomes an empty string, and since no text sorts below an empty
            // string, a null endTime returns no rows.
            string cmdText = "select * from " + _tableName + " WHERE createtime > @startTime and createtime<@endTime";
             SqliteHelper sqlite = new SqliteHelper(_dbPath);
            SQLiteParameter[] parameters ={
                                            new SQLiteParameter("@startTime", startTime ?? string.Empty),
                                            new SQLiteParameter("@endTime", endTime ?? string.Empty)
                                     };
            List<string[]> listStr = new List<string[]>();
            // Index 0 is always a header row, so the list is never empty and callers wanting only
            // data must skip the first entry.
            listStr.Add(new string[] { "id", "录入时间" });
             using (SQLiteDataReader reader = sqlite.ExecuteReader(cmdText, parameters))
             {
                 while (reader.Read())
                 {
                     string cardId = reader["cardId"].ToString();//卡号
                     string createtime = reader["createtime"].ToString();
                     // Rows whose cardId reads back as empty are dropped.
                     if (!string.IsNullOrEmpty(cardId))
                     {                        
                         listStr.Add(new string[] { cardId, createtime });
                     }                  

                 }
             }
             return listStr;
        }
        /// <summary>
        /// Returns true if any matching row has a non-empty cardId. Matching ignores letter case
        /// because of the column collation.
        /// </summary>
        public bool IsHaveId(string id)
        {
            bool bflag=false;
            string cmdText = "select * from " + _tableName + " WHERE cardId = @cardId";
            SqliteHelper sqlite = new SqliteHelper(_dbPath);
            SQLiteParameter[] parameters ={
                                            new SQLiteParameter("@cardId", id ?? string.Empty)
                                     };
            using (SQLiteDataReader reader = sqlite.ExecuteReader(cmdText, parameters))
            {
                while (reader.Read())
                {
                   string  cardId = reader["cardId"].ToString();//卡号
                  if(!string.IsNullOrEmpty(cardId))
                  {
                      bflag=true;
                  }
                  
                }
            }
            return bflag;
        }
        public int InserData(string id)
        {
            // Local time at one-second resolution; fourteen fixed-width digits keep string
            // comparison equal to time comparison.
            string createTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            // On an existing cardId the old row is replaced, so the ID's createtime is refreshed
            // instead of a second row being added.
            string cmdText = "INSERT OR REPLACE INTO " + _tableName + "(cardId,createtime)values(@cardId,@createtime)";
            SqliteHelper sqlite = new SqliteHelper(_dbPath);
            SQLiteParameter[] parameters ={
                                            new SQLiteParameter("@cardId",id),                                           
                                            new SQLiteParameter("@createtime", createTime)                                          
                                     };
            int result = sqlite.ExecuteNonQuery(cmdText, parameters);
            return result;
        }
        public int GetCount()
        {
            int count = 0;
            SqliteHelper sqlite = new SqliteHelper(_dbPath);
            string cmdText = "select count(*) from " + _tableName;
            object result = sqlite.ExecuteScalar(cmdText);
            if (result!= null)
            {
                // The count(*) value is parsed through its string form; a null result leaves the
                // count at 0.
                count= int.Parse(result.ToString());
            }
            return count;
        }
        public int DeleteId(string id)
        {
            string cmdText = "DELETE FROM " + _tableName + " WHERE cardId = @cardId";
            SqliteHelper sqlite = new SqliteHelper(_dbPath);
            SQLiteParameter[] parameters ={
                                            new SQLiteParameter("@cardId", id ?? string.Empty)
                                     };
            int result = sqlite.ExecuteNonQuery(cmdText, parameters);
            return result;


        }
        public void ClearData()
        {
           
            // Removes every row but leaves the table in place; the return value of the delete is
            // discarded.
            string cmdText = "DELETE FROM " + _tableName ;
            SqliteHelper sqlite = new SqliteHelper(_dbPath);
            int result = sqlite.ExecuteNonQuery(cmdText, null);
            



        }
        /// <summary>
        /// Returns one page of rows, newest first, without the header row that getIds adds.
        /// </summary>
        public List<string[]> Getids(int startIndex,int count)
        {
            // LIMIT offset,count skips startIndex rows. For example, startIndex 20 and count 10
            // give the 21st to 30th newest rows. createTime resolves to the createtime column
            // because SQLite column names ignore case.
            string cmdText = "select * from " + _tableName +" order by createTime DESC limit "+startIndex.ToString()+","+count.ToString();
             SqliteHelper sqlite = new SqliteHelper(_dbPath);
            List<string[]> listStr = new List<string[]>();
           
                 using (SQLiteDataReader reader = sqlite.ExecuteReader(cmdText, null))
                 {
                     while (reader.Read())
                     {
                         string cardId = reader["cardId"].ToString();//卡号
                         string createtime= reader["createtime"].ToString();
                         if (!string.IsNullOrEmpty(cardId))
                         {
                             listStr.Add(new string[] { cardId, createtime });
                         }

                     }
                 }



            return listStr;
        }
    }
    /// <summary>
    /// Mutable record of sample results; every field starts as null and each property reads or
    /// writes its field directly.
    /// </summary>
    public class ResultStruct
    {

        private string sampleName = null;
        private string sampleNumber = null;
        private string protein = null;
        private string fat = null;
        private string wet = null;

        private string createTime = null;
        private string beTestCompany = null;
        private string inspector = null;
        public string SampleName
        {
            get { return sampleName; }
            set { sampleName = value; }
        }
        public string SampleNumber
        {
            get { return sampleNumber; }
            set { sampleNumber = value; }
        }
        public string Protein
        {
            get { return protein; }
            set { protein = value; }
        }
        public string Fat
        {
            get { return fat; }
            set { fat = value; }
        }
        public string Wet
        {
            get { return wet; }
            set { wet = value; }
        }
        public string CreateTime
        {
            get { return createTime; }
            set { createTime = value; }
        }
        public string BeTestCompany
        {
            get { return beTestCompany; }
            set { beTestCompany = value; }
        }
        public string Inspector
        {
            get { return inspector; }
            set { inspector = value; }
        }
    }
}
