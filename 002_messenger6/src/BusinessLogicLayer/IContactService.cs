/*
 * Contract for contact operations: create, edit, delete, fetch one contact or a sorted page, plus
 * a count and paged data for Fedramp contacts. Only GetContacts returns a Task; the rest return
 * directly.
 */
using messenger_6.Common;
using messenger_6.Model;
using messenger_6.Model.API;
using System.Threading.Tasks;

namespace messenger_6.BusinessLogicLayer
{
    public interface IContactService
    {
        IAddContactResponseModel CreateContact(IContactRequestModel request);
        bool DeleteContact(string contactId);
        IEditContactResponseModel EditContact(IEditContactRequestModel request, string contactId);
        Task<ContactListResponseModel> GetContacts(int recPerPage, int offset, contactSortBy sortBy, SortDirection sortingDirection);
        IContactResponseModel GetSingleContact(string contactId);
        ContactCountResponse GetFedrampContactsCount();
        ParsedContactsResponse GetFedrampContactsData(int pageNumber);
    }
}
