using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obmero.Tests
{
    /// <summary>
    /// Tests share db.Inst: each starts from an empty database folder.
    /// </summary>
    static class TestDb
    {
        public static void Reset()
        {
            db d = db.Inst;
            if (Directory.Exists(d.curDir + "data/db"))
                Directory.Delete(d.curDir + "data/db", true);
            d.pigeons.Clear();
            d.exhibitions.Clear();
            d.races.Clear();
            d.years.Clear();
            d.breeders.Clear();
            d.timeTable.Clear();
            d.pairs.Clear();
            d.achieves.Clear();
            d.categories.Clear();
            d.costRevenues.Clear();
            d.flights.Clear();
            d.autoSaveAndSort = true;
            d.LoadAll();
        }
    }
}
