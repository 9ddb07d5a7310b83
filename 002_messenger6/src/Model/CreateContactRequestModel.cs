/*
 * A bulk create-contacts request: a list of contacts plus a flag named override.
 */
using messenger_6.Common;
using System.Collections.Generic;

namespace messenger_6.Model
{
    //---------- Request Model -------//
    public class CreateContactRequestModel : IContactRequestModel
    {
        /// <summary>
        /// The @ prefix lets the C# keyword serve as a property name; the serialized name is plain
        /// override.
        /// </summary>
        public bool @override { get; set; }
        public List<ContactRequestModel> contacts { get; set; }
    }

    


}
