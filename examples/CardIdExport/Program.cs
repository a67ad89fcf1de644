using System;
using ModelLibrary;
using ResultManage;

namespace CardIdExport
{
    /// <summary>
    /// Records the card numbers given as arguments, prints the newest ones and saves them all
    /// through the save dialog.
    /// </summary>
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            ResultDB db = new ResultDB();
            foreach (string id in args)
            {
                db.InserData(id);
            }
            Console.WriteLine("count: " + db.GetCount());
            foreach (string[] row in db.Getids(0, 10))
            {
                Console.WriteLine(string.Join(",", row));
            }
            CSVFileHelper.WriteCSV(db.getIds("0", "99999999999999"), "cardId");
        }
    }
}
