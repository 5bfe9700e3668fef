/*
 * Backs one selectable simulated-response entry in a view. Its command marks the entry selected,
 * pushes the entry's fake result to the fake controller through a SimulationControllerService, and
 * then reports completion. IsSelectedResponseSet turns true only once both the selection and the
 * push have happened, and each change is announced so bound views refresh. Each instance builds
 * its own service around the controller it is given.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using OneClick.Infrastructure.ZalveTia.Simulation;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace OneClick.Infrastructure.ZalveTia.Fake
{
    [ExcludeFromCodeCoverage]
    public class ZalveTiaApiFakeResultViewModel : ObservableObject
    {
        private readonly SimulationControllerService _simulationControllerService;
        /// <summary>
        /// True once the push for the current selection has finished; it is reset on each new
        /// selection.
        /// </summary>
        private bool _isHttpResultStateSet;
        private bool _isSelected;
        private ZalveTiaApiFakeResult _simulatedResponse;
        private string _simulatedResponseLabel;

        public ZalveTiaApiFakeResultViewModel(string simulatedResponseLabel, ZalveTiaApiFakeResult simulatedResponse, ZalveTiaApiFakeController zalveTiaApiFakeController)
        {
            _simulatedResponseLabel = simulatedResponseLabel;
            _simulatedResponse = simulatedResponse;
            _simulationControllerService = new SimulationControllerService(zalveTiaApiFakeController);

            SelectResponseCommand = new RelayCommand(OnSelectResponse);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetProperty(ref _isSelected, value);
                // IsSelectedResponseSet is derived, so it has to be raised by hand here, even when
                // SetProperty finds the value unchanged.
                OnPropertyChanged(nameof(IsSelectedResponseSet));
            }
        }

        public bool IsSelectedResponseSet => IsSelected && _isHttpResultStateSet;
        public RelayCommand SelectResponseCommand { get; }

        public ZalveTiaApiFakeResult SimulatedResponse
        {
            get => _simulatedResponse;
            set => SetProperty(ref _simulatedResponse, value);
        }

        public string SimulatedResponseLabel
        {
            get => _simulatedResponseLabel;
            set => SetProperty(ref _simulatedResponseLabel, value);
        }

        /// <summary>
        /// Declared async void because RelayCommand takes a synchronous action.
        /// </summary>
        private async void OnSelectResponse()
        {
            // Cleared before the push, and before IsSelected notifies the views, so a previous
            // completion is not reported for the new selection.
            _isHttpResultStateSet = false;
            IsSelected = true;

            await OnSetHttpCommand();
        }

        private async Task OnSetHttpCommand()
        {
            await _simulationControllerService.SetHttpResultState(SimulatedResponse);
            // Set only after the await, so the flag stays false while the push runs and stays
            // false if the push throws.
            _isHttpResultStateSet = true;
            OnPropertyChanged(nameof(IsSelectedResponseSet));
        }
    }
}
