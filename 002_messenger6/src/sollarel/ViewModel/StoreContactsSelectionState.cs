using System.Collections.Generic;

namespace sollarel.ViewModel {
  /// <summary>
  /// Keeps the contact ids ticked in the address book across pages, plus the select-all flag.
  /// </summary>
  public class StoreContactsSelectionState : IStoreContactsSelectionState {
    private readonly List<string> selectedContacts = new List<string>();

    public bool IsCheckedAll { get; set; }

    public void SaveSelectedConatct(string contactId) {
      if (!selectedContacts.Contains(contactId)) {
        selectedContacts.Add(contactId);
      }
    }

    public void RemoveSelectedConatct(string contactId) {
      selectedContacts.Remove(contactId);
    }

    public List<string> GetSelectedConatcts() {
      return selectedContacts;
    }

    public void ClearSelectedConatcts() {
      selectedContacts.Clear();
    }
  }
}
