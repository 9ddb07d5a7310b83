/*
 * Manages the tags of one fax, or adds one tag to a set of faxes, through an ITagService, while
 * driving a progress bar and messages for the view. Initialize must be called before the commands
 * are used. The single-fax overload loads the current tags and shows the list; the multi-fax
 * overload hides the list and only allows adding. AddTag chooses its path from
 * IsTagListingVisible, so the overload that was called decides whether the tag goes to _faxId or
 * to each id in _faxIds. Each service call is bracketed by ShowProgressBar and HideProgressBar,
 * and failures are logged or reported through MessageBoxService.
 */
#region Namespaces

using messenger_6.BusinessLogicLayer;
using messenger_6.Common;
using messenger_6.Model;
using messenger_6.Model.API;
using messenger_6.ViewModel.Common;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Windows.Input;
using messenger_6_logging;

#endregion Namespaces

namespace messenger_6.ViewModel
{
    public class TagViewModel : BaseViewModel
    {
        private ITagService _tagService;
        private string _serviceKey;
        /// <summary>
        /// Set only by the single-fax Initialize; GetTags, the list branch of AddTag, and DeleteTag
        /// use it.
        /// </summary>
        private string _faxId;
        /// <summary>
        /// Set only by the multi-fax Initialize; the non-list branch of AddTag loops over it.
        /// </summary>
        private List<string> _faxIds;
        private double tagListHeight;
        private bool isTagListingVisible;
        private string tag;
        private ObservableCollection<Tag> tags;
        public string selectedTag;
        private bool isProgressbarVisible;
        private string progressbarMessage;

        public TagViewModel(ITagService tagService)
        {
            _tagService = tagService;
            // Created once here. DeleteTagCommand is handed to every Tag built in GetTags and
            // AddTag, and DeleteTag expects the Tag itself as its parameter.
            AddTagCommand = new RelayCommand(AddTag);
            DeleteTagCommand = new RelayCommand<Tag>(DeleteTag);
        }

        #region Commands
        public ICommand AddTagCommand { get; }

        public ICommand DeleteTagCommand { get; }
        #endregion Commands
        public double TagListHeight
        {
            get { return tagListHeight; }
            set
            {
                SetProperty(ref tagListHeight, value);
            }
        }

        public bool IsTagListingVisible
        {
            get { return isTagListingVisible; }
            set
            {
                SetProperty(ref isTagListingVisible, value);
            }
        }

        public string Tag
        {
            get { return tag; }
            set
            {
                SetProperty(ref tag, value);
                // CanAddTag is computed from this field and has no setter of its own, so its
                // change is raised here.
                OnPropertyChanged(nameof(CanAddTag));
            }
        }

        public ObservableCollection<Tag> Tags
        {
            get { return tags; }
            set
            {
                SetProperty(ref tags, value);
            }
        }

        public string SelectedTag
        {
            get { return selectedTag; }
            set
            {
                SetProperty(ref selectedTag, value);
            }
        }

        public bool IsProgressbarVisible
        {
            get { return isProgressbarVisible; }
            set
            {
                SetProperty(ref isProgressbarVisible, value);
            }
        }

        public string ProgressbarMessage
        {
            get { return progressbarMessage; }
            set
            {
                SetProperty(ref progressbarMessage, value);
            }
        }

        /// <summary>
        /// False for null, "" and whitespace-only input such as "   "; true for anything else.
        /// </summary>
        public bool CanAddTag
        {
            get
            {
                if (string.IsNullOrWhiteSpace(tag) || string.IsNullOrEmpty(tag))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Single-fax mode: stores the fax id, starts loading its tags, and shows the list at
        /// height 325. GetTags is async void, so this returns before the tags arrive.
        /// </summary>
        public void Initialize(string serviceKey, string faxId)
        {
            _serviceKey = serviceKey;
            _faxId = faxId;
            GetTags();
            IsTagListingVisible = true;
            TagListHeight = 325;
        }

        /// <summary>
        /// Multi-fax mode: no tags are loaded, the list is hidden, and the height drops to 175.
        /// AddTag then applies the tag to every id in faxIds.
        /// </summary>
        public void Initialize(string serviceKey, List<string> faxIds)
        {
            _serviceKey = serviceKey;
            _faxIds = faxIds;
            TagListHeight = 175;
            IsTagListingVisible = false;
        }

        /// <summary>
        /// Async void, so callers cannot await it and Tags stays null until the response arrives.
        /// Exceptions must be caught here because they cannot reach a caller.
        /// </summary>
        private async void GetTags()
        {
            try
            {
                ShowProgressBar("GetTag");
                var response = await _tagService.GetTagsForFax(_serviceKey, _faxId);
                // A null response only hides the bar. An API_ERROR response leaves any existing
                // Tags untouched and shows the service's message only when it is not empty.
                if (response != null)
                {
                    if (response.faxTagList.object_type != "API_ERROR")
                    {
                        Tags = new ObservableCollection<Tag>();
                        foreach (var item in response.faxTagList.tags)
                        {
                            Tags.Add(new Tag(DeleteTagCommand) { Name = item, Id = ++Id });
                        }
                    }
                    else if (!string.IsNullOrEmpty(response.faxTagList.Message))
                    {
                        MessageBoxService.Show(response.faxTagList.Message);
                    }
                }
                // This is skipped when an exception is thrown; the catch hides the progress bar
                // instead.
                HideProgressBar();
            }
            catch (Exception ex)
            {
                App.Current.LogHelper.WriteException(ex);
                HideProgressBar();
            }
        }

        /// <summary>
        /// Input that is empty or only whitespace returns before any service call or progress bar,
        /// matching CanAddTag.
        /// </summary>
        private async void AddTag()
        {
            try
            {
                if (string.IsNullOrEmpty(tag) || string.IsNullOrWhiteSpace(tag))
                    return;

                if (IsTagListingVisible)
                {
                    if (Tags != null)
                    {
                        // The duplicate check trims the input and ignores case, so " Urgent "
                        // matches an existing "urgent". The existing names are compared without
                        // trimming.
                        var existing = Tags.Where(i => i.Name.ToLower() == tag.Trim().ToLower()).FirstOrDefault();
                        if (existing != null)
                        {
                            MessageBoxService.Show(Helper.GetLocalizeStringWithParameter("TagValidateMessage", tag));
                            return;
                        }
                    }
                    ShowProgressBar("AddTagMessage");
                    var addTag = await _tagService.AddTag(tag.Trim(), _serviceKey, _faxId);
                    if (addTag)
                    {
                        if (Tags == null)
                        {
                            Tags = new ObservableCollection<Tag>();
                        }
                        // The stored Name is the text as typed, untrimmed, although the service
                        // received the trimmed value.
                        Tags.Add(new Tag(DeleteTagCommand) { Name = tag, Id = ++Id });
                        // Clearing Tag also raises CanAddTag, which disables adding until new text
                        // is typed.
                        Tag = string.Empty;
                    }
                    else
                    {
                        MessageBoxService.Show("AddTagFailedMessage");
                    }
                    HideProgressBar();
                    return;
                }

                ShowProgressBar("AddTagMessage");
                // Adds the tag one fax at a time. The first failure shows a single message and
                // stops, leaving the tag on the faxes already done. This mode has no duplicate
                // check and no local list update.
                foreach (var item in _faxIds)
                {
                    var addFax = await _tagService.AddTag(tag.Trim(), _serviceKey, item);
                    if (!addFax)
                    {
                        MessageBoxService.Show("AddTagFailedMessage");
                        break;
                    }
                }
                // Cleared even when a fax failed, so the text has to be retyped to retry.
                Tag = string.Empty;
                HideProgressBar();
            }
            catch (Exception ex)
            {
                App.Current.LogHelper.WriteException(ex);
                HideProgressBar();
                MessageBoxService.Show("AddTagFailedMessage");
            }
        }

        /// <summary>
        /// Removes the entry locally only when the service reports success. It always uses _faxId,
        /// so it relies on the single-fax Initialize having run.
        /// </summary>
        private async void DeleteTag(Tag tag)
        {
            try
            {
                ShowProgressBar("DeleteTag");
                var response = await _tagService.DeleteTag(tag.Name, _serviceKey, _faxId);
                if (response)
                {
                    Tags.Remove(tag);
                }
                else
                {
                    MessageBoxService.Show("DeleteTagFailedMessage");
                }
                HideProgressBar();
            }
            catch (Exception ex)
            {
                App.Current.LogHelper.WriteException(ex);
                HideProgressBar();
                MessageBoxService.Show("DeleteTagFailedMessage");
            }
        }

        /// <summary>
        /// The message is a localization key such as "GetTag", resolved through
        /// Helper.GetLocalizeString before it is shown.
        /// </summary>
        private void ShowProgressBar(string message)
        {
            try
            {
                IsProgressbarVisible = true;
                ProgressbarMessage = Helper.GetLocalizeString(message);
            }
            catch (Exception ex)
            {
                App.Current.LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// Called on both success and failure paths, so the bar never stays up after a service call
        /// finishes.
        /// </summary>
        private void HideProgressBar()
        {
            try
            {
                IsProgressbarVisible = false;
                ProgressbarMessage = string.Empty;
            }
            catch (Exception ex)
            {
                App.Current.LogHelper.WriteException(ex);
            }
        }
    }
}
