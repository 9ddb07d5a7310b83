/*
 * Columns for contact CSV data in declared order, 0 for Title through 12 for GroupName. Each
 * member's Display Name is the text CsvHeader_ followed by its member name.
 */
using System.ComponentModel.DataAnnotations;

namespace messenger_6.Common
{
    public enum CSVFileHeaders
    {
        [Display(Name="CsvHeader_Title")]
        Title,
        [Display(Name = "CsvHeader_FirstName")]
        FirstName,
        [Display(Name = "CsvHeader_LastName")]
        LastName,
        [Display(Name = "CsvHeader_FaxNumber")]
        FaxNumber,
        [Display(Name = "CsvHeader_PhoneNumber")]
        PhoneNumber,
        [Display(Name = "CsvHeader_EmailAddress")]
        EmailAddress,
        [Display(Name = "CsvHeader_Company")]
        Company,
        [Display(Name = "CsvHeader_Location")]
        Location,
        [Display(Name = "CsvHeader_VoiceNumber")]
        VoiceNumber,
        [Display(Name = "CsvHeader_Address1")]
        Address1,
        [Display(Name = "CsvHeader_Address2")]
        Address2,
        [Display(Name = "CsvHeader_Address3")]
        Address3,
        /// <summary>
        /// GroupName is the last column, value 12; adding members after it leaves earlier values
        /// unchanged.
        /// </summary>
        [Display(Name = "CsvHeader_GroupName")]
        GroupName
    }
}
