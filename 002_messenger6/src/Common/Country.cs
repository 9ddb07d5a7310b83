namespace messenger_6.Common
{
    /// <summary>
    /// One entry of the country code list; Key 0 stands for "no country chosen".
    /// </summary>
    public class Country
    {
        public int Key { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string CountryCodeNumber { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
