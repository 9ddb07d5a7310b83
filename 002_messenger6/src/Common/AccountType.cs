/*
 * Account tiers; an unset AccountType defaults to ConsumerPaid, the first member.
 */
namespace messenger_6.Common
{
    public enum AccountType
    {
      ConsumerPaid,
      ConsumerFree,
      CorporateReceiveOnly,
      LimitedConsumerFree,
      CorporateStandardCustomer,
      CorporateSendOnly
    }
}
