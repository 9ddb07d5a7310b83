namespace messenger_6.Model
{
    /// <summary>
    /// A request that creates contacts. The fax service takes sollarel.Model.API.ContactRequestModel,
    /// the FedRAMP service CreateContactRequestModel.
    /// </summary>
    public interface IContactRequestModel
    {
    }

    /// <summary>
    /// A request that changes a contact (ContactParams for the fax service, ContactRequestModel for
    /// the FedRAMP service).
    /// </summary>
    public interface IEditContactRequestModel
    {
    }

    /// <summary>
    /// The answer to a create-contact request.
    /// </summary>
    public interface IAddContactResponseModel
    {
    }

    /// <summary>
    /// The answer to an edit-contact request.
    /// </summary>
    public interface IEditContactResponseModel
    {
    }

    /// <summary>
    /// The answer to a single-contact query.
    /// </summary>
    public interface IContactResponseModel
    {
    }

    /// <summary>
    /// A send-fax request (FaxRequestModel for the fax service, SendFaxRequestModel for FedRAMP).
    /// </summary>
    public interface ISendFaxRequestModel
    {
    }

    /// <summary>
    /// The answer to a send-fax request.
    /// </summary>
    public interface ISendFaxResponseModel
    {
    }

    /// <summary>
    /// One error entry of a FedRAMP service answer.
    /// </summary>
    public class Error
    {
        public string code { get; set; }
        public string message { get; set; }
    }
}
