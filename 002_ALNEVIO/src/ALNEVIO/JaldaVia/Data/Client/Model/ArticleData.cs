namespace ALNEVIO.JaldaVia.Data.Client.Model
{
    /// <summary>
    /// An article a producing unit made in a period: how many, and its share of what a power
    /// source spent on production then.
    /// </summary>
    public class ArticleData
    {
        public string Name { get; set; }

        public double Count { get; set; }

        public double TotalkWh { get; set; }

        public double TotalCost { get; set; }

        public double TotalCO2e { get; set; }
    }
}
