/*
 * Writes lists of string arrays to comma-separated text files and reads such files back into lists
 * of arrays, optionally asking the user for the path through Windows Forms open and save dialogs.
 * Writers join each array's cells with commas, one line per array, and readers split each
 * non-empty line on commas, with no quoting, so a cell holding a comma comes back as extra cells.
 * Each read that opens a file records its path in a shared static dictionary under a running
 * index. Writes take one static lock; reads do not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace ModelLibrary
{

    /// <summary>
    ///  CSV文件操作类( 写入, 读取 )
    /// </summary>

    public class CSVFileHelper
    {
        /// <summary>
        /// Next key for _files, incremented after each recorded read, so keys run 0, 1, 2 in read
        /// order.
        /// </summary>
        private static int _index = 0;
        private static object thisLock = new object();
        /// <summary>
        /// Maps read order to path; reading the same path twice gives two entries. Replacing it
        /// through Files does not reset _index, so later reads keep numbering from the old count.
        /// </summary>
        private static Dictionary<int, string> _files = new Dictionary<int, string>();

        public static Dictionary<int, string> Files
        {
            get { return CSVFileHelper._files; }
            set { CSVFileHelper._files = value; }
        }

        #region 文件写入部分
        /// <summary>
        /// 写入CSV文件
        /// </summary>
        public static void WriteCSV( List<string[]> ls, string fileName)
        {
            // Overwrites the file (append false), encodes as gb2312 and always shows the save
            // dialog, with fileName only as the suggested name.
            WriteCSV(false, ls,fileName,true );

        }

        /// <summary>
        /// 写入CSV文件
        /// </summary>
        public static void WriteCSV(bool append, List<string[]> ls, string fileName, bool showDialog)
        {
            // Without the dialog, fileName is the path itself; with it, cancelling yields "", and
            // the check below skips writing without any error.
            string fileFullName = fileName ;

            if (showDialog)
            {
                fileFullName = SaveFile(fileName);
            }
            if (!string.IsNullOrEmpty(fileFullName))
            {
                // 目录不存在则创建目录
                string strFilePath;
                try
                {
                    strFilePath = Path.GetDirectoryName(Path.GetFullPath(fileFullName));
                }
                catch
                {
                    strFilePath = Path.GetDirectoryName(Path.GetFullPath(fileFullName));
                }
                // Creates missing parent folders, so "out\\run1\\a.csv" also creates out\\run1.
                if (!Directory.Exists(strFilePath))
                {
                    Directory.CreateDirectory(strFilePath);
                }
                // One lock shared by both writers, so concurrent writes within this process run
                // one at a time.
                lock (thisLock)
                {

                    // With append true, rows go after the existing content; this overload encodes
                    // as gb2312, unlike the other writer.
                    StreamWriter sw = new StreamWriter(fileFullName, append, Encoding.GetEncoding("gb2312"));
                    using (sw)
                    {
                        foreach (string[] row in ls)
                        {
                            // {"1.5","2.0"} becomes the line "1.5,2.0"; an empty array becomes an
                            // empty line, which the readers skip.
                            sw.WriteLine(string.Join(",", row));
                        }
                        // 将缓冲区中的所有数据都强制写入并清除缓冲区
                        sw.Flush();
                       sw.Close();
                       sw.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// 写入CSV文件
        /// </summary>
        public static void WriteCSV(List<string[]> ls, string fileName,bool showDialog)
        {
            // Always overwrites and encodes as UTF-16 (Encoding.Unicode); ReadTxt forces gb2312
            // and would misread these files, while ReadCSV relies on StreamReader's default
            // detection.
            string fileFullName= fileName ;
            if (showDialog)
            {
                fileFullName = SaveFile(fileName);
            }
            if (!string.IsNullOrEmpty(fileFullName))
            {
                // 目录不存在则创建目录
                string strFilePath = Path.GetDirectoryName(Path.GetFullPath(fileFullName));
                if (!Directory.Exists(strFilePath))
                {
                    Directory.CreateDirectory(strFilePath);
                }
                lock (thisLock)
                {
                    // FileMode.Create truncates an existing file; FileShare.ReadWrite lets other
                    // handles open it during the write.
                    FileStream fs = new FileStream(fileFullName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                    StreamWriter sw = new StreamWriter(fs, Encoding.Unicode);
                    using (sw)
                    {
                        foreach (string[] row in ls)
                        {
                            sw.WriteLine(string.Join(",", row));
                        }
                        // 将缓冲区中的所有数据都强制写入并清除缓冲区
                        sw.Flush();
                        sw.Close();
                        sw.Dispose();
                    }
                }
            }
        }

        #endregion

        #region 文件读取部分
        /// <summary>
        /// 读取CSV文件
        /// </summary>
        public static List<string[]> ReadCSV(string filePathName, out string fileName)
        {

            // 去掉扩展名，留下集合名称
            fileName = Path.GetFileNameWithoutExtension(filePathName);
            List<string[]> ls = new List<string[]>();
            // A null or empty path returns an empty list and records nothing; fileName is then
            // null or empty as well.
            if (!string.IsNullOrEmpty(filePathName))
            {
                // 打开此文件，然后通过该文件创建流读取器
                StreamReader sr = new StreamReader(filePathName);

                // 读取文本内容
                string strcontent = "";
                // The "" start value only lets the loop run once; it ends when ReadLine returns
                // null at end of file.
                while (strcontent != null)
                {

                    // 读取一行文本
                    strcontent = sr.ReadLine();
                    // 并不为空
                    if (strcontent != null && strcontent.Length > 0)
                    {
                        // Blank lines are skipped; empty cells are kept, so "a,,b" gives
                        // {"a","","b"}, and rows may differ in length.
                        ls.Add(strcontent.Split(','));
                        // 添加到数列
                    }
                }
                // 关闭流读取器
                sr.Close();

                // Recorded only after the whole file was read; if opening the file throws, nothing
                // is added and _index stays.
                _files.Add(_index, filePathName);
                _index++;
            }

            return ls;
        }

        /// <summary>
        /// 读取CSV文件
        /// </summary>
        public static List<string[]> ReadCSV(string filePathName)
        {

            // 去掉扩展名，留下集合名称
            string fileName = Path.GetFileNameWithoutExtension(filePathName);
            List<string[]> ls = new List<string[]>();
            if (!string.IsNullOrEmpty(filePathName))
            {
                // 打开此文件，然后通过该文件创建流读取器
                StreamReader sr = new StreamReader(filePathName);

                // 读取文本内容
                string strcontent = "";
                while (strcontent != null)
                {

                    // 读取一行文本
                    strcontent = sr.ReadLine();
                    // 并不为空
                    if (strcontent != null && strcontent.Length > 0)
                    {
                        ls.Add(strcontent.Split(','));

                    
                        // 添加到数列
                    }
                }
                // 关闭流读取器
                sr.Close();

                _files.Add(_index, filePathName);
                _index++;
            }

            return ls;
        }

        /// <summary>
        /// 读取CSV文件
        /// </summary>
        public static List<string[]> ReadTxt(string filePathName)
        {

            // 去掉扩展名，留下集合名称
            string fileName = Path.GetFileNameWithoutExtension(filePathName);
            List<string[]> ls = new List<string[]>();
            if (!string.IsNullOrEmpty(filePathName))
            {
                // 打开此文件，然后通过该文件创建流读取器
                StreamReader sr = new StreamReader(filePathName, Encoding.GetEncoding("gb2312"));

                // 读取文本内容
                string strcontent = "";
                while (strcontent != null)
                {

                    // 读取一行文本
                    strcontent = sr.ReadLine();
                    // 并不为空
                    if (strcontent != null && strcontent.Length > 0)
                    {
                        ls.Add(strcontent.Split(','));


                        // 添加到数列
                    }
                }
                // 关闭流读取器
                sr.Close();

                _files.Add(_index, filePathName);
                _index++;
            }

            return ls;
        }

        /// <summary>
        /// 读取CSV文件(选择文件后打开)
        /// </summary>
        public static List<string[]> ReadCSV( out string fileName)
        {
            // OpenFile returns null when the dialog is cancelled, which leads ReadCSV to an empty
            // list and a null fileName.
            string filePathName = OpenFile();

            // 去掉扩展名，留下集合名称
            List<string[]> ls = ReadCSV(filePathName, out fileName);

            return ls;
        }

        #endregion


        ///<summary>
        ///文件打开
        ///</summary>
        private static string OpenFile()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = "选择光谱数据文件";//设置标题栏标题
            dialog.Filter = ".csv|*.csv";//设置文件过滤
            dialog.RestoreDirectory = true;
            string fileName = null;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                fileName = dialog.FileName;
            }
            return fileName;
        }

        ///<summary>
        ///文件打开
        ///</summary>
        public static List<string> GetFilePath( )
        {
            List<string> strings = new List<string>();
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = "选择光谱数据文件";//设置标题栏标题
            dialog.Filter = ".csv|*.csv";//设置文件过滤
            dialog.RestoreDirectory = true;
            // Several files may be picked; cancelling returns an empty list, and the paths are
            // neither read nor added to Files.
            dialog.Multiselect = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string[] fileNames = dialog.FileNames;
                strings.AddRange(fileNames);
            }
            return strings;
        }

        ///<summary>
        ///文件保存
        ///</summary>
        private static string SaveFile(string name)
        {
            string  fileName = "";
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Title = "创建光谱文件";//设置标题栏标题
            dialog.Filter = ".csv|*.csv";//设置文件过滤
            dialog.RestoreDirectory = true;
            // Prefills the dialog with the caller's name, with the .csv filter set above.
            dialog.FileName = name;

            // Any result other than OK leaves "", which makes WriteCSV skip writing.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                 fileName = dialog.FileName;
            }
            return fileName;
        }

    }
}
