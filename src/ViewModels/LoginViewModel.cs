using System.Threading.Tasks;
using Asistencia.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Asistencia.ViewModels;

public partial class LoginViewModel : ObservableObject
{
    private readonly AuthService _authService;
    private readonly MainWindowViewModel _mainVm;

    [ObservableProperty]
    private string _rut = string.Empty;

    [ObservableProperty]
    private string _password = string.Empty;

    [ObservableProperty]
    private string _errorMessage = string.Empty;

    [ObservableProperty]
    private bool _hasError;

    [ObservableProperty]
    private bool _isLoading;

    public LoginViewModel(AuthService authService, MainWindowViewModel mainVm)
    {
        _authService = authService;
        _mainVm = mainVm;
    }

    [RelayCommand]
    private async Task LoginAsync()
    {
        // IsLoading is reset only after the await returns; if LoginAsync throws, it stays true and
        // HasError stays false.
        IsLoading = true;
        HasError = false;

        var (success, message) = await _authService.LoginAsync(Rut, Password);

        if (success)
        {
            // On success this view model is replaced, so its fields are not cleared.
            _mainVm.NavigateToDashboard();
        }
        else
        {
            ErrorMessage = message;
            HasError = true;
        }

        IsLoading = false;
    }
}
