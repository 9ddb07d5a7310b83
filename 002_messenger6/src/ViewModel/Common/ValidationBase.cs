using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace messenger_6.ViewModel.Common
{
    /// <summary>
    /// A view model whose properties carry validation attributes. ValidateProperty checks one
    /// property as it is set, Validate checks them all. The error texts are shown through
    /// INotifyDataErrorInfo. The forms go on with their request while IsValid is false: IsValid
    /// is set when the last Validate found an error.
    /// </summary>
    public class ValidationBase : BaseViewModel, INotifyDataErrorInfo
    {
        private readonly Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool HasErrors => errors.Count > 0;

        public bool IsValid { get; private set; }

        public IEnumerable GetErrors(string propertyName)
        {
            return propertyName != null && errors.TryGetValue(propertyName, out List<string> list) ? list : Enumerable.Empty<string>();
        }

        protected void ValidateProperty(object value, [CallerMemberName] string propertyName = null)
        {
            List<ValidationResult> results = new List<ValidationResult>();
            Validator.TryValidateProperty(value, new ValidationContext(this) { MemberName = propertyName }, results);
            errors.Remove(propertyName);
            if (results.Count > 0)
            {
                errors[propertyName] = results.Select(result => result.ErrorMessage).Distinct().ToList();
            }
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            OnPropertyChanged(nameof(HasErrors));
        }

        public void Validate()
        {
            foreach (PropertyInfo property in GetType().GetProperties())
            {
                if (property.GetIndexParameters().Length == 0 && property.GetCustomAttributes<ValidationAttribute>().Any())
                {
                    ValidateProperty(property.GetValue(this), property.Name);
                }
            }
            IsValid = HasErrors;
        }
    }

    /// <summary>
    /// A required field whose ErrorMessage is a key of the string resources; the shown text is
    /// the localized string.
    /// </summary>
    public class RequiredAttributeEx : RequiredAttribute
    {
        public override string FormatErrorMessage(string name)
        {
            return messenger_6.Common.Helper.GetLocalizeString(ErrorMessageString);
        }
    }
}
