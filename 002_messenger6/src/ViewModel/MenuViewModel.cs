/*
 * Represents one side menu entry: it holds its Menu value, name and descriptions, and builds its
 * icon path from the Menu value. On SelectCommand it marks itself selected and sends a
 * ChangeContentMessage so the content area can switch.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using messenger_6.Common;
using messenger_6.ViewModel.Common;
using System;
using System.Linq;
using System.Windows.Input;

namespace messenger_6.ViewModel
{
    public class MenuViewModel : BaseViewModel
    {
        public string Name { get; set; }
        public Menu Menu { get; set; }
        private string description;
        private bool isSelected;
        /// <summary>
        /// The menu starts open.
        /// </summary>
        private bool isMenuOpen = true;
        public string UnselectedDescription { get; set; }

        /// <summary>
        /// Initializes a new instance of the MenuViewModel class
        /// </summary>
        public MenuViewModel()
        {
            this.SelectCommand = new RelayCommand(this.Select);
        }

        #region Properties

        /// <summary>
        /// Gets or sets a string value indicating the description for the side menu item
        /// </summary>
        public string Description
        {
            get { return this.description; }
            set { this.SetProperty(ref this.description, value); }
        }
        public ICommand SelectCommand { get; }
        public bool IsMenuOpen
        {
            get { return this.isMenuOpen; }
            set { this.SetProperty(ref this.isMenuOpen, value); }
        }
        public bool IsSelected
        {
            get { return this.isSelected; }
            set { 
                // Description changes after the flag: selected gives Name plus " Selected", e.g.
                // Name "Inbox" gives "Inbox Selected"; deselected restores UnselectedDescription.
                this.SetProperty(ref this.isSelected, value);
                 if(isSelected)
                {
                    Description = Name + " Selected";
                    return;
                } else
                {
                    Description = UnselectedDescription;
                }
                
            }
        }
        public string Icon
        {
            // The path comes from the lower-cased enum name, e.g. Menu.Logout gives
            // "Icons/logout.png".
            get { return $"Icons/{Menu.ToString().ToLower()}.png"; }
        }

       

        #endregion

        #region Private Functions

        /// <summary>
        /// Method to trigger the select event of the side menu item
        /// </summary>
        private void Select()
        {
            try
            {
     
                // Logout is never marked selected, but its message is still sent.
                if (Menu != Menu.Logout)
                {
                    IsSelected = true;
                   
                }
                // Id from the base class is cast to Menu; receivers of the message use it to pick
                // the content to show.
                WeakReferenceMessenger.Default.Send(new ChangeContentMessage((Menu)Id));



            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }
        #endregion
    }
}
