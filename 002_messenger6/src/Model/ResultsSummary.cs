/*
 * Counts reported for a bulk contact operation: the total, and how many entries were created,
 * updated or failed.
 */
namespace messenger_6.Model
{
    public class ResultsSummary
    {
        //--------- Response Models ---------//
        public int total { get; set; }
        public int created { get; set; }
        public int updated { get; set; }
        public int failed { get; set; }
    }

}
