/*
 * Holds one pigeon's entry in a flight: its id, flight time text and a minutes value.
 */
namespace Obmero
{
    public class PigeonFlightInfo
    {
        public string id;
        public string flightTime;
        public int flightMins;

        public PigeonFlightInfo()
        {
        }
        public PigeonFlightInfo(string id, string flightTime)
        {
            this.id = id;
            this.flightTime = flightTime;
        }
    }
}
