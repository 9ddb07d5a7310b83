/*
 * Holds the editable fields of a contact form as observable properties. The e-mail address and fax
 * number are checked with DataAnnotations through ValidationBase each time they are set. The
 * FedRAMP variant adds title, location and phone number, which have no checks.
 */
using System.ComponentModel.DataAnnotations;
using messenger_6.ViewModel.Common;

namespace messenger_6.ViewModel
{
    /// <summary>
    /// The fields of the add and edit contact forms for the fax service's address book.
    /// </summary>
    public class AddUpdateContactViewModel : ValidationBase
    {
        private string firstName;
        private string lastName;
        private string company;
        private string emailAddress;
        private string faxNumber;

        public string FirstName
        {
            get { return firstName; }
            set { SetProperty(ref firstName, value); }
        }

        public string LastName
        {
            get { return lastName; }
            set { SetProperty(ref lastName, value); }
        }

        public string Company
        {
            get { return company; }
            set { SetProperty(ref company, value); }
        }

        /// <summary>
        /// EmailAddressAttribute treats null as valid, so leaving the address unset passes. A value
        /// such as "a@b" passes, and a value without an "@" fails.
        /// </summary>
        [EmailAddress]
        public string EmailAddress
        {
            get { return emailAddress; }
            // Validation runs on the incoming value before SetProperty stores it and raises the
            // change.
            set { ValidateProperty(value); SetProperty(ref emailAddress, value); }
        }

        /// <summary>
        /// The error message is a localization key, the same key the compose screen uses for a
        /// missing fax number.
        /// </summary>
        [RequiredAttributeEx(ErrorMessage = "RequiredFaxNumberField")]
        public string FaxNumber
        {
            get { return faxNumber; }
            set { ValidateProperty(value); SetProperty(ref faxNumber, value); }
        }
    }

    /// <summary>
    /// The contact form for the FedRAMP address book, which also keeps title, location and phone.
    /// </summary>
    public class AddUpdateContactFedrampViewModel : AddUpdateContactViewModel
    {
        private string title;
        private string location;
        private string phoneNumber;

        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        public string Location
        {
            get { return location; }
            set { SetProperty(ref location, value); }
        }

        public string PhoneNumber
        {
            get { return phoneNumber; }
            set { SetProperty(ref phoneNumber, value); }
        }
    }
}
