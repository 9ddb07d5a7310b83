/*
 * Shape of a single-contact reply, exposed through IContactResponseModel, holding one contact with
 * the reply's code and message.
 */
namespace messenger_6.Model.API;

public class ContactSingleResponseModel: IContactResponseModel
{
    public ContactSingleModel contactSingle { get; set; }
}

public class ContactSingleModel
{
    public string object_type { get; set; }
    public ContactResponseModel contact { get; set; }
    public string Code { get; set; }
    public string Message { get; set; }
}
