/*
 * Tests CSVFileHelper's reading and writing, both through file dialogs and by path, inside a fresh
 * working folder. A dialog call blocks the test in a modal dialog, so Answer is called just before
 * it to set up a timer that fills in or cancels that one dialog. Each result is checked by reading
 * the file back.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ModelLibrary;
using Xunit;

namespace LibraryTests
{
    public class CSVFileHelperTests : TempFolder
    {
        private static readonly List<string[]> Rows = new List<string[]> { new[] { "卡号", "录入时间" }, new[] { "A1", "20240101000000" } };
        private string _prefilled;

        // Answers the next file dialog in-process: OK with text in its file-name box, or Cancel when text is null.
        private void Answer(string text)
        {
            // This Windows Forms timer ticks through the message loop that the modal dialog runs,
            // so it fires while the helper call is still waiting.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault();
                if (dialog == null)
                    return;
                // Stopping at the first open form means each Answer handles exactly one dialog;
                // ticks that find no form just try again 100 ms later.
                timer.Stop();
                if (text == null)
                {
                    dialog.CancelButton.PerformClick();
                    return;
                }
                // The last ComboBox among the dialog's controls is taken as the file-name box; its
                // old text shows which name the dialog suggested.
                Control box = dialog.Controls.Cast<Control>().Last(c => c.GetType() == typeof(ComboBox));
                _prefilled = box.Text;
                box.Text = text;
                dialog.AcceptButton.PerformClick();
            };
            timer.Start();
        }

        [Fact]
        public void WriteCSVThroughTheSaveDialogWritesGb2312OrNothingOnCancel()
        {
            Answer(null);
            CSVFileHelper.WriteCSV(Rows, "cardId");
            // Cancel must create nothing, not even an empty file.
            Assert.Empty(Directory.GetFileSystemEntries(Dir));
            string path = Path.Combine(Dir, "out.csv");
            Answer(path);
            CSVFileHelper.WriteCSV(Rows, "cardId");
            Assert.Equal("cardId", _prefilled);
            Assert.Equal(Rows, CSVFileHelper.ReadTxt(path));
        }

        [Fact]
        public void WriteCSVAppendsGb2312IntoANewFolderNamedAfterTheFile()
        {
            // The cards.csv.d folder does not exist yet, so writing must create it.
            string path = Path.Combine(Dir, "cards.csv.d", "cards.csv");
            CSVFileHelper.WriteCSV(false, Rows.Take(1).ToList(), path, false);
            CSVFileHelper.WriteCSV(true, Rows.Skip(1).ToList(), path, false);
            Assert.Equal(Rows, CSVFileHelper.ReadTxt(path));
        }

        [Fact]
        public void WriteCSVWritesUtf16ThatReadCSVReadsBackAndReplacesTheFile()
        {
            string path = Path.Combine(Dir, "unicode.csv");
            Answer(path);
            CSVFileHelper.WriteCSV(Rows, "unicode", true);
            // FF FE is the UTF-16 little-endian byte order mark.
            Assert.Equal(new byte[] { 0xFF, 0xFE }, File.ReadAllBytes(path).Take(2));
            Assert.Equal(Rows, CSVFileHelper.ReadCSV(path));
            CSVFileHelper.WriteCSV(Rows.Take(1).ToList(), path, false);
            // Only the header remains, so this overload replaced the file instead of appending to
            // it.
            Assert.Equal(Rows.Take(1), CSVFileHelper.ReadCSV(path));
        }

        [Fact]
        public void ReadCSVSplitsOnCommasSkipsEmptyLinesAndRecordsEachPath()
        {
            string path = Path.Combine(Dir, "in.csv");
            File.WriteAllText(path, "1,2,\n\nA,B\n");
            int before = CSVFileHelper.Files.Count;
            string fileName;
            // The trailing comma gives an empty third field and the blank line gives no row; the
            // name comes back without folder or extension.
            Assert.Equal(new[] { new[] { "1", "2", "" }, new[] { "A", "B" } }, CSVFileHelper.ReadCSV(path, out fileName));
            Assert.Equal("in", fileName);
            Assert.Equal(2, CSVFileHelper.ReadCSV(path).Count);
            Assert.Empty(CSVFileHelper.ReadCSV(null, out fileName));
            Assert.Empty(CSVFileHelper.ReadCSV(""));
            // Only the two calls with a real path add entries; skipping the old count assumes new
            // keys sort after existing ones.
            Assert.Equal(new[] { path, path }, CSVFileHelper.Files.OrderBy(f => f.Key).Skip(before).Select(f => f.Value));
        }

        [Fact]
        public void ReadCSVThroughTheOpenDialogReadsTheChosenFileOrNothingOnCancel()
        {
            string path = Path.Combine(Dir, "in.csv");
            File.WriteAllText(path, "A,B\n");
            string fileName;
            Answer(null);
            Assert.Empty(CSVFileHelper.ReadCSV(out fileName));
            Answer(path);
            Assert.Equal(new[] { new[] { "A", "B" } }, CSVFileHelper.ReadCSV(out fileName));
            Assert.Equal("in", fileName);
        }

        [Fact]
        public void GetFilePathReturnsTheChosenFilesOrNothingOnCancel()
        {
            string[] paths = { Path.Combine(Dir, "a.csv"), Path.Combine(Dir, "b.csv") };
            File.WriteAllText(paths[0], "");
            File.WriteAllText(paths[1], "");
            Answer(null);
            Assert.Empty(CSVFileHelper.GetFilePath());
            // Several files are chosen by typing each path in quotes, separated by spaces.
            Answer("\"" + string.Join("\" \"", paths) + "\"");
            Assert.Equal(paths, CSVFileHelper.GetFilePath());
        }
    }
}
