/*
 * Backs the login form: LoginAsync sends the bound Rut and Password to AuthService and, on
 * success, asks the shared MainWindowViewModel to switch to the dashboard; otherwise it shows the
 * returned message. A failed login can switch the form into password-creation mode, after which
 * CrearClaveAsync sets the password with its confirmation and then reruns the normal login with
 * the same fields.
 */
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

    [ObservableProperty]
    private string _confirmarClave = string.Empty;

    [ObservableProperty]
    private bool _debeCrearClave;

    public LoginViewModel(AuthService authService, MainWindowViewModel mainVm)
    {
        _authService = authService;
        _mainVm = mainVm;
    }

    [RelayCommand]
    private async Task LoginAsync()
    {
        // Clearing HasError first hides the message from any previous attempt while the new one
        // runs.
        IsLoading = true;
        HasError = false;

        try
        {
            var (success, message) = await _authService.LoginAsync(Rut, Password);

            if (success)
            {
                _mainVm.NavigateToDashboard();
            }
            else
            {
                ErrorMessage = message;
                HasError = true;
                // The service's message is the only sign that the teacher has no password yet.
                DebeCrearClave = message == "Debe crear su contraseña primero";
            }
        }
        catch (Exception ex)
        {
            // GetBaseException walks to the innermost exception, so its message is shown instead
            // of a wrapper's.
            ErrorMessage = ex.GetBaseException().Message;
            HasError = true;
        }
        finally
        {
            IsLoading = false;
        }
    }

    [RelayCommand]
    private async Task CrearClaveAsync()
    {
        HasError = false;

        var (success, message) = await _authService.CrearClaveAsync(Rut, Password, ConfirmarClave);

        if (success)
        {
            // Reuses the login flow with the Password just set, so success navigates to the
            // dashboard and IsLoading is handled there.
            await LoginAsync();
        }
        else
        {
            ErrorMessage = message;
            HasError = true;
        }
    }
}
