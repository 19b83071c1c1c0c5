namespace Obmero
{
    /// <summary>
    /// A pigeon's entry in an exhibition, matched by id, with its judging card.
    /// </summary>
    public class PigeonExhibitionInfo
    {
        public string id;
        public bool inCollection;
        public double points;
        public int position;
        public RatingCard card;

        public PigeonExhibitionInfo()
        {
            card = new RatingCard();
        }
    }
}
