/*
 * Profile screen for the logged-in user: fields are copied from AuthService.CurrentUser once in
 * the constructor and stay empty when nobody is logged in. Of the profile fields only Email is
 * sent back, through GuardarEmailAsync; the password section passes the current, new and
 * confirming passwords to CambiarClaveAsync. The save and toggle commands clear both message flags
 * before acting, so at most one success or error message is shown.
 */
using System.Threading.Tasks;
using Asistencia.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Asistencia.ViewModels;

public partial class PerfilViewModel : ObservableObject
{
    private readonly AuthService _authService;
    private readonly MainWindowViewModel _mainVm;

    [ObservableProperty] private string _rut = string.Empty;
    [ObservableProperty] private string _nombreCompleto = string.Empty;
    [ObservableProperty] private string _email = string.Empty;
    [ObservableProperty] private string _fono = string.Empty;
    [ObservableProperty] private string _direccion = string.Empty;
    [ObservableProperty] private string _mensajeExito = string.Empty;
    [ObservableProperty] private string _mensajeError = string.Empty;
    [ObservableProperty] private bool _tieneExito;
    [ObservableProperty] private bool _tieneError;
    [ObservableProperty] private bool _mostrarCambioClave;
    [ObservableProperty] private string _claveActual = string.Empty;
    [ObservableProperty] private string _nuevaClave = string.Empty;
    [ObservableProperty] private string _confirmarClave = string.Empty;

    public PerfilViewModel(AuthService authService, MainWindowViewModel mainVm)
    {
        _authService = authService;
        _mainVm = mainVm;
        // A snapshot: later changes to CurrentUser are not reflected here until NavigateToPerfil
        // builds a new screen.
        var user = authService.CurrentUser;
        if (user is not null)
        {
            Rut = user.RutPasaporte;
            NombreCompleto = user.NombreCompleto;
            Email = user.Email;
            Fono = user.Fono;
            Direccion = user.Direccion;
        }
    }

    [RelayCommand]
    private async Task GuardarEmailAsync()
    {
        TieneExito = false;
        TieneError = false;

        // Sends the Email as edited in the form; the returned text is shown in either outcome.
        var (success, message) = await _authService.ActualizarEmailAsync(Email);
        if (success)
        {
            MensajeExito = message;
            TieneExito = true;
        }
        else
        {
            MensajeError = message;
            TieneError = true;
        }
    }

    [RelayCommand]
    private async Task CambiarClaveAsync()
    {
        TieneExito = false;
        TieneError = false;

        var (success, message) = await _authService.CambiarClaveAsync(
            ClaveActual, NuevaClave, ConfirmarClave);
        if (success)
        {
            MensajeExito = message;
            TieneExito = true;
            // On success the password panel closes and all three password fields are emptied, so
            // they are blank when the panel is reopened.
            MostrarCambioClave = false;
            ClaveActual = string.Empty;
            NuevaClave = string.Empty;
            ConfirmarClave = string.Empty;
        }
        else
        {
            MensajeError = message;
            TieneError = true;
        }
    }

    [RelayCommand]
    private void ToggleCambioClave()
    {
        // Toggling also hides any earlier message.
        MostrarCambioClave = !MostrarCambioClave;
        TieneExito = false;
        TieneError = false;
    }

    [RelayCommand]
    private void Volver() => _mainVm.NavigateToDashboard();
}
