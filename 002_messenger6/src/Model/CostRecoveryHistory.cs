
/*
 * One saved cost-recovery entry: an id, account, client, matter and description, all held as
 * strings.
 */
namespace messenger_6.Model
{
    public class CostRecoveryHistory
    {
        public string Id { get; set; }

        public string AccountId { get; set; }

        public string Client { get; set; }

        public string Matter { get; set; }

        public string Description { get; set; }
    }
}
