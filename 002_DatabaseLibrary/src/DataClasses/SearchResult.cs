/*
 * One search hit, pairing a Unit with a customer name and a unit name.
 */
using ModelLibrary.Models;
using System.Web;

namespace DatabaseLibrary.DataClasses
{
    public class SearchResult
    {

        public string Customer { get; set; }
        public Unit myUnit { get; set; }
        public string UnitName { get; set; }
    }
}
