using CommunityToolkit.Mvvm.Messaging;
using GraphQL.Client.Abstractions;
using GraphQL.Client.Http;
using messenger_6.BusinessLogicLayer;
using messenger_6.Common;
using messenger_6.DataAcessLayer;
using messenger_6.View;
using messenger_6.ViewModel;
using messenger_6.ViewModel.Common;
using messenger_6_logging;
using Microsoft.Extensions.DependencyInjection;
using sollarel.ViewModel;
using System.Configuration;
using System.IO;
using System.Windows;

namespace messenger_6
{
    /// <summary>
    /// Starts the client: its folders, the log, the services (Locator), the string and theme
    /// resources and the main window with the login screen. After sign-in the main window shows the home view;
    /// when a session ends it shows the login screen again.
    /// </summary>
    public partial class App : Application
    {
        public static new App Current => (App)Application.Current;

        public ViewModelLocator Locator { get; private set; }
        public LogHelper LogHelper { get; private set; }
        public FileUtility FileUtility { get; private set; }
        public ImageUtilities ImageUtilities { get; private set; }
        public Theme SelectedTheme { get; set; } = Theme.Light;
        public string SelectedSharedAddressBookpath { get; set; }

        // The login screen's view model, one for the program (its auto-login runs at start only); it
        // keeps what the user signed in with.
        private LoginViewModel loginViewModel;

        // The dialogs that their view models close again.
        public TagView TagView { get; set; }
        public SignatureView SignatureView { get; set; }
        public CreateSignatureView CreateSignatureView { get; set; }
        public StampView StampView { get; set; }
        public DeleteCoverPageView DeleteCoverPageView { get; set; }
        public SendSettingsView SendSettingsView { get; set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            foreach (string folder in new[] { Constants.SettingsFolderPath, Constants.CoverPageFolderPath, Constants.StampsFolderName, Constants.SignatureFolderName, Constants.DownloadFaxFolderName, Constants.LocalTempFolderName, Constants.DocumentTempFolderName })
            {
                Directory.CreateDirectory(folder);
            }
            Model.Setting settings = Helper.GetSettings();
            LogHelper = new LogHelper(Path.Combine(Constants.DocumentData, "Logs"), settings.Loglevel);
            FileUtility = new FileUtility();
            ImageUtilities = new ImageUtilities();
            Locator = new ViewModelLocator();
            SelectedSharedAddressBookpath = settings.SharedAddressBookPath;
            ((JsonSettingsHelper)Locator.ServiceProvider.GetService(typeof(JsonSettingsHelper))).ReadCostRecoverySettingsFile();

            Language language = Enum.TryParse(settings.Language, out Language saved) ? saved : Language.English;
            ApplyResources(SelectedTheme, language);

            MainWindow = new View.MainWindow();
            ShowLogin();
            MainWindow.Show();
            _ = Locator.ServiceProvider.GetRequiredService<UpdateViewModel>().IsUpdateAvailable();
        }

        /// <summary>
        /// Loads the theme and the strings of the language; a language without its own strings
        /// gets the English ones.
        /// </summary>
        public void ApplyResources(Theme theme, Language language)
        {
            SelectedTheme = theme;
            string strings = "src/Resources/Strings." + language + ".xaml";
            ResourceDictionary stringResources;
            try
            {
                stringResources = new ResourceDictionary { Source = new Uri(strings, UriKind.Relative) };
            }
            catch (IOException)
            {
                stringResources = new ResourceDictionary { Source = new Uri("src/Resources/Strings.English.xaml", UriKind.Relative) };
            }
            Resources.MergedDictionaries.Clear();
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("src/Resources/Theme." + theme + ".xaml", UriKind.Relative) });
            Resources.MergedDictionaries.Add(stringResources);
        }

        /// <summary>
        /// Called by the login screen after a successful sign-in: the home view takes over.
        /// </summary>
        public void OnLogin()
        {
            Dispatcher.Invoke(() => ((View.MainWindow)MainWindow).ShowContent(new HomeView()));
        }

        /// <summary>
        /// Ends the session (an expired single sign-on, a failed sign-on or a sign-out) and shows
        /// the login screen again, with the expiry notice when sessionExpired is set.
        /// </summary>
        public void OnSSOTokenExpired(bool sessionExpired = true)
        {
            Dispatcher.Invoke(() =>
            {
                Credentials.SetToken(null);
                UserCredentials.IsSSOLogin = false;
                ShowLogin();
                if (sessionExpired)
                {
                    WeakReferenceMessenger.Default.Send(new LoginViewUpdateUiMessage(Helper.GetLocalizeString("SessionExpiredMessage")));
                }
            });
        }

        /// <summary>
        /// Signs out from the home view's menu: the login screen saves its settings, then the
        /// session ends.
        /// </summary>
        public void OnLogout()
        {
            loginViewModel?.OnLogOut();
            OnSSOTokenExpired(false);
        }

        private void ShowLogin()
        {
            loginViewModel = Locator.ServiceProvider.GetRequiredService<LoginViewModel>();
            ((View.MainWindow)MainWindow).ShowContent(new LoginView { DataContext = loginViewModel });
        }
    }

    /// <summary>
    /// Builds the service provider: the GraphQL client of the fax service (address from the
    /// application setting FaxServiceUrl; none while it is empty), the repositories of the brand
    /// (the FedRAMP web API for ecfax, the fax service otherwise), the services and the view models.
    /// </summary>
    public class ViewModelLocator
    {
        public ViewModelLocator()
        {
            ServiceCollection services = new ServiceCollection();
            string faxServiceUrl = ConfigurationManager.AppSettings["FaxServiceUrl"];
            services.AddSingleton<IGraphQLClient>(provider => string.IsNullOrEmpty(faxServiceUrl) ? new GraphQLHttpClient(new GraphQLHttpClientOptions(), new System.Net.Http.HttpClient()) : new GraphQLHttpClient(faxServiceUrl));
            services.AddSingleton<ILoginRepository, LoginRepository>();
            services.AddSingleton<ITagRepository, DataAcessLayer.FaxClientRepository.TagRepository>();
            if (AppSettingsService.Brand == Brand.ecfax)
            {
                services.AddSingleton<DataAcessLayer.FaxClientRepository.IContactRepository, DataAcessLayer.FedRampRepository.ContactRepository>();
                services.AddSingleton<IFaxRepository, DataAcessLayer.FedRampRepository.FaxRepository>();
                services.AddSingleton<ICoverpageRepository, DataAcessLayer.FedRampRepository.CoverpageRepository>();
            }
            else
            {
                services.AddSingleton<DataAcessLayer.FaxClientRepository.IContactRepository, DataAcessLayer.FaxClientRepository.ContactRepository>();
                services.AddSingleton<IFaxRepository, DataAcessLayer.FaxClientRepository.FaxRepository>();
                services.AddSingleton<ICoverpageRepository, DataAcessLayer.FaxClientRepository.CoverpageRepository>();
            }
            services.AddSingleton<ILoginService, LoginService>();
            services.AddSingleton<ITagService, TagService>();
            services.AddSingleton<IContactService, ContactService>();
            services.AddSingleton<IFaxService, FaxService>();
            services.AddSingleton<ICoverpageService, CoverpageService>();

            services.AddSingleton(provider => App.Current.FileUtility);
            services.AddSingleton(provider => App.Current.ImageUtilities);
            services.AddSingleton<UserSetting>();
            services.AddSingleton<JsonSettingsHelper>();
            services.AddSingleton<MessageService>();
            services.AddSingleton<IStoreContactsSelectionState, StoreContactsSelectionState>();

            services.AddSingleton<LoginViewModel>();
            services.AddSingleton<HomeViewModel>();
            services.AddSingleton<ComposeFaxViewModel>();
            services.AddTransient<FolderViewModel>();
            services.AddTransient<DisplayFaxViewModel>();
            services.AddTransient<AddContactViewModel>();
            services.AddTransient<EditContactViewModel>();
            services.AddTransient<ExportContactViewModel>();
            services.AddTransient<SettingsViewModel>();
            services.AddTransient<SendSettingsViewModel>();
            services.AddTransient<TagViewModel>();
            services.AddTransient<SignatureViewModel>();
            services.AddTransient<StampViewModel>();
            services.AddTransient<DeleteCoverpageViewModel>();
            services.AddTransient<UpdateViewModel>();
            services.AddTransient<ChangePasswordViewModel>();
            services.AddTransient<RecoveryPasswordViewModel>();
            services.AddTransient<MessageBoxContactsViewModel>();
            services.AddTransient<MessageBoxCostRecoveryHistoryViewModel>();
            ServiceProvider = services.BuildServiceProvider();
        }

        public ServiceProvider ServiceProvider { get; }
    }
}
