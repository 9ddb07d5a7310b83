/*
 * Passes address book requests from the view models to the contact repository chosen for the
 * brand. Results come back as the repository gives them, except FedRAMP pages, which become lists
 * of ContactViewModel. The repository, set in the constructor, is the only state; the class adds
 * no checks, caching or retries of its own.
 */
using messenger_6.Common;
using messenger_6.DataAcessLayer.FaxClientRepository;
using messenger_6.Model;
using messenger_6.Model.API;
using messenger_6.ViewModel;
using System.Linq;
using System.Threading.Tasks;
using ContactResponseModel = messenger_6.Model.ContactResponseModel;

namespace messenger_6.BusinessLogicLayer
{
    /// <summary>
    /// The address book jobs over the contact repository of the brand.
    /// </summary>
    public class ContactService : IContactService
    {
        private readonly IContactRepository _contactRepository;

        public ContactService(IContactRepository contactRepository)
        {
            _contactRepository = contactRepository;
        }

        public IAddContactResponseModel CreateContact(IContactRequestModel request)
        {
            return _contactRepository.AddContact(request);
        }

        public bool DeleteContact(string contactId)
        {
            return _contactRepository.DeleteContact(contactId);
        }

        public IEditContactResponseModel EditContact(IEditContactRequestModel request, string contactId)
        {
            return _contactRepository.EditContact(request, contactId);
        }

        /// <summary>
        /// The repository's task is returned without being awaited, so its faults reach the caller
        /// when the caller awaits it.
        /// </summary>
        public Task<ContactListResponseModel> GetContacts(int recPerPage, int offset, contactSortBy sortBy, SortDirection sortingDirection)
        {
            return _contactRepository.GetContactList(recPerPage, offset, sortBy, sortingDirection);
        }

        public IContactResponseModel GetSingleContact(string contactId)
        {
            return _contactRepository.GetSingleContact(contactId);
        }

        public ContactCountResponse GetFedrampContactsCount()
        {
            return _contactRepository.GetFedrampContactsCount();
        }

        /// <summary>
        /// One page (of 100) of the FedRAMP address book as contact view models.
        /// </summary>
        public ParsedContactsResponse GetFedrampContactsData(int pageNumber)
        {
            // A null page counts as failure: error_flag becomes true, and errors and contacts stay
            // null rather than empty, so callers must test for null before listing.
            ContactResponseModel page = _contactRepository.GetFedrampContacts(pageNumber);
            // Each contact is copied field by field into a view model, and ToList makes the list
            // at once. A page that has error_flag set still has its contacts mapped when a list is
            // present.
            return new ParsedContactsResponse
            {
                error_flag = page == null || page.error_flag,
                errors = page?.errors,
                contacts = page?.contacts?.Select(contact => new ContactViewModel
                {
                    ContactId = contact.contact_id,
                    Title = contact.title,
                    FirstName = contact.first_name,
                    LastName = contact.last_name,
                    FaxNumber = contact.fax_number,
                    PhoneNumber = contact.phone_number,
                    EmailAddress = contact.email_address,
                    Company = contact.company,
                    Location = contact.location
                }).ToList()
            };
        }
    }
}
