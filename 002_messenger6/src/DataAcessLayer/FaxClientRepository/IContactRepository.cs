/*
 * Data-access contract behind contact operations: listing, adding, editing, deleting and fetching
 * contacts, plus a Fedramp count and one page of Fedramp contacts.
 */
using messenger_6.Common;
using messenger_6.Model;
using messenger_6.Model.API;
using System.Threading.Tasks;
using ContactResponseModel = messenger_6.Model.ContactResponseModel;

namespace messenger_6.DataAcessLayer.FaxClientRepository
{
    public interface IContactRepository
    {

        Task<ContactListResponseModel> GetContactList(int recPerPage, int offset, contactSortBy sortBy, SortDirection sortingDirection);

        IAddContactResponseModel AddContact(IContactRequestModel request);

        IEditContactResponseModel EditContact(IEditContactRequestModel request, string contactId);

        bool DeleteContact(string contactId);

        IContactResponseModel GetSingleContact(string contactId);

        ContactCountResponse GetFedrampContactsCount();

        /// <summary>
        /// ContactResponseModel here resolves through the file's alias to messenger_6.Model, not
        /// Model.API.
        /// </summary>
        ContactResponseModel GetFedrampContacts(int pageIndex);
    }
}
