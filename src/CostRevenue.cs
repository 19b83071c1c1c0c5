namespace Obmero
{
    public class CostRevenue
    {
        public string id;
        /// <summary>
        /// Id of the category in db.categories.
        /// </summary>
        public string catid;
        public decimal value;
        public int year;

        public CostRevenue()
        {
            id = dbHelper.GetID();
        }
    }
}
