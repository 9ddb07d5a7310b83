/*
 * Empty view model with only a parameterless constructor.
 */
namespace messenger_6.ViewModel
{
    public class ServiceViewModel
    {
       
        public ServiceViewModel()
        {
          
        }
    }
}
