/*
 * Contract for holding selected contact ids as strings, with a select-all flag kept alongside.
 */
using System.Collections.Generic;

namespace sollarel.ViewModel {
  public interface IStoreContactsSelectionState {
    void SaveSelectedConatct(string contactId);
    void RemoveSelectedConatct(string contactId);
    List<string> GetSelectedConatcts();
    void ClearSelectedConatcts();
    bool IsCheckedAll { get; set; }
  }
}
