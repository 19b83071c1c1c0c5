using System.IO;
using Xunit;

namespace Obmero.Tests
{
    public class RacesTests
    {
        [Fact]
        public void AddedRaceIsSavedAndLoadedBack()
        {
            TestDb.Reset();
            Race race = new Race("Homer");
            db.Inst.AddRace(race);

            Assert.Contains("Homer", File.ReadAllText(db.Inst.curDir + "data/db/races.xml"));
            db.Inst.races.Clear();
            db.Inst.LoadRaces();
            Assert.Equal("Homer", db.Inst.races[race.id].name);
        }
    }
}
