
/*
 * An empty model class whose parameterless constructor does nothing.
 */
namespace messenger_6.Model
{
    public class AnnotationModel
    {
        public AnnotationModel()
        {
            


        }
    }
}
