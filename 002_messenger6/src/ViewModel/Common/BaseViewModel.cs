/*
 * Keeps font sizes and a hit-test flag in step across all view model instances through the toolkit
 * messenger. The three commands only broadcast a message. Each active instance, the sender
 * included, receives it in the handlers registered on activation and adjusts its own sizes.
 * Setting IsActive in the constructor is what triggers that registration. LogHelper is taken from
 * the running App so that handlers can log failures.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using messenger_6.Common;
using System.Windows.Input;

namespace messenger_6.ViewModel.Common
{
    public class BaseViewModel : ObservableRecipient
    {
        /// <summary>
        /// Bound by views to enable or disable input; it changes only when an
        /// IsHitVisibleChangeMessage arrives.
        /// </summary>
        private bool isHitTestVisible = true;
        /// <summary>
        /// No handler touches the header size, so it stays at 30 while the other sizes change.
        /// </summary>
        private int headerFontSize = 30;
        private int smallheaderFontSize = 18;
        private int paragraphFontSize = 16;
        public BaseViewModel()
        {
            IncreaseFontSizeCommand = new RelayCommand(SendIncreaseFontSizeMessage);
            DecreaseFontSizeCommand = new RelayCommand(SendDecreaseFontSizeMessage);
            SetFontSizeCommand = new RelayCommand(SendSetFontSizeMessage);

            LogHelper = App.Current.LogHelper;
            // Activating runs OnActivated, which registers the handlers below; without it the
            // commands would send messages that no instance acts on.
            IsActive = true;
        }

        protected override void OnActivated()
        {
            // Registering each instance lets every live view model react to one broadcast, so all
            // windows resize together.
            Messenger.Register<IncreaseFontSizeMessage>(this, (r, m) =>
            {
                IncreaseFontSize();
            });
            Messenger.Register<DecreaseFontSizeMessage>(this, (r, m) =>
            {
                DecreaseFontSize();
            });
            Messenger.Register<SetFontSizeMessage>(this, (r, m) =>
            {
                SetFontSize();
            });
            Messenger.Register<IsHitVisibleChangeMessage>(this, (r, m) =>
            {
                IsHitTestVisible = m.Value;
            });
        }

        public int Id { get; set; }
        public messenger_6_logging.LogHelper LogHelper { get; set; }

        public bool IsHitTestVisible
        {
            get { return isHitTestVisible; }
            private set { SetProperty(ref isHitTestVisible, value); }
        }

        public int HeaderFontSize
        {
            get { return headerFontSize; }
            private set { SetProperty(ref headerFontSize, value); }
        }

        public int SmallHeaderFontSize
        {
            get { return smallheaderFontSize; }
            private set { SetProperty(ref smallheaderFontSize, value); }
        }

        public int ParagraphFontSize
        {
            get { return paragraphFontSize; }
            private set { SetProperty(ref paragraphFontSize, value); }
        }

        public ICommand IncreaseFontSizeCommand { get; }
        public ICommand DecreaseFontSizeCommand { get; }
        public ICommand SetFontSizeCommand { get; }

        private void IncreaseFontSize()
        {
            try
            {
                // Each size grows by one up to its own cap, 20 for paragraphs and 24 for small
                // headers; e.g. 20 and 18 become 20 and 19.
                if (ParagraphFontSize < 20)
                {
                    ParagraphFontSize += 1;
                }
                if (SmallHeaderFontSize < 24)
                {
                    SmallHeaderFontSize += 1;
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        private void SetFontSize()
        {
            try
            {
                // Resets to the fixed values 16 and 20; the small header's starting value is 18,
                // so a reset raises it.
                ParagraphFontSize = 16;
                SmallHeaderFontSize = 20;
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        private void DecreaseFontSize()
        {
            try
            {
                // The floors are 12 for paragraphs and 16 for small headers, and a size already at
                // its floor is left as it is.
                if (ParagraphFontSize > 12)
                {
                    ParagraphFontSize -= 1;
                }
                if (SmallHeaderFontSize > 16)
                {
                    SmallHeaderFontSize -= 1;
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        private void SendIncreaseFontSizeMessage()
        {
            try
            {
                // The payload object carries nothing; the message type alone selects which handler
                // runs.
                Messenger.Send(new IncreaseFontSizeMessage(new object()));
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        private void SendDecreaseFontSizeMessage()
        {
            try
            {
                Messenger.Send(new DecreaseFontSizeMessage(new object()));
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        private void SendSetFontSizeMessage()
        {
            try
            {
                Messenger.Send(new SetFontSizeMessage(new object()));
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }


        /// <summary>
        /// On finalization, removes any registrations this instance still holds on the default
        /// weak-reference messenger.
        /// </summary>
        ~BaseViewModel()
        {
            WeakReferenceMessenger.Default.UnregisterAll(this);
        }
    }
}
