/*
 * A list of articles with their production totals of cost, energy in kWh and CO2e.
 */
using System.Collections.Generic;

namespace ALNEVIO.JaldaVia.Data.Client.Model
{
    public class ArticleDataCollection
    {
        public List<ArticleData> Articles { get; set; }

        public double ProductionTotalCost { get; set; }

        public double ProductionTotalkWh { get; set; }

        public double ProductionTotalCO2e { get; set; }
    }
}
