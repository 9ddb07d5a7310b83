/*
 * Tag item with a name, an id and a delete command fixed at construction for binding.
 */
using System.Windows.Input;

namespace messenger_6.Model
{
    public class Tag
    {
        public Tag(ICommand deleteTagCommand)
        {
            DeleteTagCommand = deleteTagCommand;
        }

        public string? Name { get; set; }
        public int Id { get; set; }
        public ICommand DeleteTagCommand { get; }
    }
}
