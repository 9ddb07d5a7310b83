/*
 * Backs a dialog that lists saved cost-recovery entries. The constructor copies the stored entries
 * from JsonSettingsHelper, resolved through the app's service provider, into CostRecoveryList. A
 * double-click sends the chosen entry over WeakReferenceMessenger for the compose-fax side and
 * then raises OnClose. Deleting takes an entry id, stores it in selectedId and asks for Yes/No
 * confirmation. Only the Yes callback removes the entry from storage and from the list, so
 * selectedId is the state shared between the request and that callback.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using messenger_6.Common;
using messenger_6.Model;
using messenger_6_logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace messenger_6.ViewModel.Common
{
    public class MessageBoxCostRecoveryHistoryViewModel : BaseViewModel
    {
        /// <summary>
        /// Raised after an entry is picked by double-click, so listeners can close the dialog.
        /// </summary>
        public event EventHandler OnClose;
        /// <summary>
        /// The id awaiting confirmation. The delete command sets it and OnYesDelete reads it, so a
        /// second delete request made before answering replaces it.
        /// </summary>
        public string selectedId;      
        public ObservableCollection<CostRecoveryHistory> CostRecoveryList { get; set; }
        private LogHelper _logHelper;


        private ICommand _costRecoveryDoubleClickCommand;
        public ICommand CostRecoveryDoubleClickCommand
        {
            get
            {
                return _costRecoveryDoubleClickCommand;
            }
            set
            {
                _costRecoveryDoubleClickCommand = value;
            }
        }

        private RelayCommand<Object> _deleteCostReCoveryDataCommand;
        public RelayCommand<Object> DeleteCostReCoveryDataCommand
        {
            get
            {
                return _deleteCostReCoveryDataCommand;
            }
            set
            {
                _deleteCostReCoveryDataCommand = value;
            }
        }
        public MessageBoxCostRecoveryHistoryViewModel()
        {

            DeleteCostReCoveryDataCommand = new RelayCommand<Object>(c => 
            {
                OnDeleteCostReCoveryData(c);
            });

            CostRecoveryDoubleClickCommand = new RelayCommand<Object>(OnCostRecoveryDoubleClickExecuted);

            CostRecoveryList = new ObservableCollection<CostRecoveryHistory>();
            _logHelper = App.Current.LogHelper;

            var CostRecoveryPreviousEntries = ((JsonSettingsHelper)App.Current.Locator.ServiceProvider.GetService(typeof(JsonSettingsHelper))).GetCostReCoveryData();
            // When the stored data is null or empty, the list stays empty; otherwise each entry is
            // added in stored order.
            if (CostRecoveryPreviousEntries != null && CostRecoveryPreviousEntries.Any())
            {
                CostRecoveryPreviousEntries.ForEach(x => 
                {
                    CostRecoveryList.Add(x);
                });
   
            }

        }

       
        private void OnCostRecoveryDoubleClickExecuted(object obj)
        {
            try
            {
                if (obj != null)
                {
                    CostRecoveryHistory _costRecovery = obj as CostRecoveryHistory;
                    // Send delivers to registered recipients synchronously, so they receive the
                    // entry before OnClose fires.
                    WeakReferenceMessenger.Default.Send<CostRecoveryDataNavigateToComposeFax>(new CostRecoveryDataNavigateToComposeFax(_costRecovery));
                    if(OnClose != null)
                        OnClose(this,EventArgs.Empty);
                }               
            }
            catch(Exception ex)
            {
                _logHelper.WriteException(ex);
            }
        }

        private void OnDeleteCostReCoveryData(Object selectedCostRecoveryId)
        {
            try
            {
                if(selectedCostRecoveryId != null)
                {
                    // The command parameter must be the entry's Id string. Any other type makes
                    // this cast throw InvalidCastException, which the catch below logs.
                    selectedId = (string)selectedCostRecoveryId;
                    // Nothing is removed here; removal happens only in OnYesDelete, and OnNoDelete
                    // changes nothing.
                    MessageBoxService.Show("ConfirmationPopup_delete_costrecovery_text", MessageBoxType.YesNo, OnYesDelete, OnNoDelete);
                }
            }
            catch(Exception ex)
            {
                _logHelper.WriteException(ex);
            }
        }
        private void OnYesDelete(object sender, RoutedEventArgs e)
        {
            try
            {
                ((JsonSettingsHelper)App.Current.Locator.ServiceProvider.GetService(typeof(JsonSettingsHelper))).DeleteCostRecoveryData(selectedId);
                // Storage is updated first. The list is then changed only if an entry with the
                // same Id exists, and with duplicate Ids only the first match is removed.
                var toBeRemoved = CostRecoveryList.Where(x => x.Id == selectedId).FirstOrDefault();
                if(toBeRemoved != null)
                {
                    CostRecoveryList.Remove(toBeRemoved);
                    OnPropertyChanged(nameof(CostRecoveryList));
                    // CostRecoveryDataCount is computed and has no setter of its own, so its
                    // change must be raised here for bindings to refresh.
                    OnPropertyChanged(nameof(CostRecoveryDataCount));
                }


            }
            catch(Exception ex)
            {
                _logHelper.WriteException(ex);
            }
        }
        /// <summary>
        /// Declining leaves storage, the list and selectedId as they were.
        /// </summary>
        private void OnNoDelete(object sender, RoutedEventArgs e)
        {

            
        }




        /// <summary>
        /// Recomputed from the list on every read, and 0 when the list is null.
        /// </summary>
        public  int CostRecoveryDataCount
        {
            get 
            {
                if(CostRecoveryList == null)
                {
                    return 0;
                }
                return CostRecoveryList.Count();
            }
        }


        /// <summary>
        /// Raises OnClose the same way a double-click pick does, but sends no entry.
        /// </summary>
        private void OnCancelExceute()
        {
            if (OnClose != null)
                OnClose(this, EventArgs.Empty);
        }
    }
}
