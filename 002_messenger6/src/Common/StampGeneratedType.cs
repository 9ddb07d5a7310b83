/*
 * Values a generated stamp can insert, from dates and page numbers to sender, recipient and
 * account details, each carrying a readable Display Name label.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace messenger_6.Common
{
    public enum StampGeneratedType
    {
        [Display(Name = "Date")]
        Date,
        [Display(Name = "Time")]
        Time,
        /// <summary>
        /// DateTime is only a member name here; elsewhere the bare name still means
        /// System.DateTime, so refer to it as StampGeneratedType.DateTime.
        /// </summary>
        [Display(Name = "Date and Time")]
        DateTime,
        [Display(Name = "Page Number")]
        PageNumber,
        [Display(Name = "To")]
        To,
        [Display(Name = "From")]
        From,
        [Display(Name = "Subject")]
        Subject,
        [Display(Name = "Sender Company")]
        SenderCompany,
        [Display(Name = "Sender Email Address")]
        SenderEmailAddress,
        [Display(Name = "Sender Phone Number")]
        SenderPhoneNumber,
        [Display(Name = "Recipient Company")]
        RecipientCompany,
        [Display(Name = "Recipient Fax Numbers")]
        RecipientFaxNumbers,
        [Display(Name = "Recipient Work Phone Number")]
        RecipientWorkPhoneNumber,
        [Display(Name = "Recipient Email Address")]
        RecipientEmailAddress,
        [Display(Name = "Recipient Name")]
        RecipientName,
        [Display(Name = "Sender Fax Number")]
        SenderFaxNumber,
        [Display(Name = "Sender")]
        Sender,
        [Display(Name = "Account ID")]
        AccountID,
        [Display(Name = "Client")]
        Client,
        /// <summary>
        /// Description is labelled Message, so the shown label and the member name differ; code
        /// should match on the member, not the label.
        /// </summary>
        [Display(Name = "Message")]
        Description
    }
}
