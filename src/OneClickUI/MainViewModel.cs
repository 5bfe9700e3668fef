/*
 * Main window view model whose properties raise change notifications through SetProperty. It
 * starts in the loading state with the OpenShell flag taken from wizard settings; when App's
 * preparation continuation calls ApplicationPreparationFinished, it copies the offline state and
 * first navigation page from ApplicationPrepareService, shows any recorded error in a modal dialog
 * and then clears the loading flag.
 */
using System;
using System.Text;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using MediatR;
using OneClick.Application.Navigation.Common;
using OneClick.Application.WizardSettings;
using OneClickUI.Dialogs;
using OneClickUI.Properties;

namespace OneClickUI
{
    public class MainViewModel : ObservableObject
    {
        private readonly IMediator _mediator;
        private bool _containerCreationSuccessful;
        private bool _deviceIsOffline;
        private bool _loadingDataInProgress;
        private PageNavigationViewModel? _pageNavigationViewModel;
        private string? _unexpectedErrorMessage;

        public MainViewModel(IMediator mediator, IWizardSettings wizardSettings)
        {
            _mediator = mediator;
            // Starts in the loading state so the window shows progress until
            // ApplicationPreparationFinished clears it.
            LoadingDataInProgress = true;
            PlatformIsOpenShell = wizardSettings.IsOpenShell;
        }

        public bool ContainerCreationSuccessful
        {
            get => _containerCreationSuccessful;
            private set => SetProperty(ref _containerCreationSuccessful, value);
        }

        public bool DeviceIsOffline
        {
            get => _deviceIsOffline;
            private set => SetProperty(ref _deviceIsOffline, value);
        }

        public bool LoadingDataInProgress
        {
            get => _loadingDataInProgress;
            set => SetProperty(ref _loadingDataInProgress, value);
        }

        public PageNavigationViewModel? PageNavigationViewModel
        {
            get => _pageNavigationViewModel;
            set => SetProperty(ref _pageNavigationViewModel, value);
        }

        public bool PlatformIsOpenShell { get; }

        public string? UnexpectedErrorMessage
        {
            get => _unexpectedErrorMessage;
            set => SetProperty(ref _unexpectedErrorMessage, value);
        }

        public void ApplicationPreparationFinished(ApplicationPrepareService applicationPrepareService)
        {
            DeviceIsOffline = applicationPrepareService.DeviceIsOffline;
            PageNavigationViewModel = applicationPrepareService.FirstPageNavigationViewModel;

            // Dispatcher.Invoke in ShowErrorMessageBox blocks this call until the dialog closes,
            // so LoadingDataInProgress stays true until the user dismisses the error.
            if (!string.IsNullOrEmpty(applicationPrepareService.ErrorMessageToDisplay))
            {
                ShowErrorMessageBox(applicationPrepareService.ErrorMessageToDisplay!);
            }

            LoadingDataInProgress = false;
        }

        public void ShowUnexpectedErrorMessage(Exception ex)
        {
            // The message followed directly by the stack trace and a line break.
            UnexpectedErrorMessage = new StringBuilder(ex.Message).AppendLine(ex.StackTrace).ToString();
        }

        private void ShowErrorMessageBox(string fullErrorMessage)
        {
            var vm = new SimpleMessageBoxViewModel(fullErrorMessage ?? "", SimpleMessageBoxType.Error, Resources.OkButton);
            // Invoke runs the dialog on the UI thread because this is reached from App's
            // ContinueWith continuation, which need not run there.
            Application.Current.Dispatcher.Invoke(() => { new SimpleMessageBoxView { DataContext = vm }.ShowDialog(); });
        }
    }
}
