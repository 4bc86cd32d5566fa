/*
 * Decides which screen the main window shows: CurrentView holds the active view model and
 * CurrentViewTitle its heading. Each Navigate method builds a new view model and passes this
 * instance to it so that screen can navigate onward, which means state held by the old screen is
 * dropped.
 */
using Asistencia.Services;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Asistencia.ViewModels;

public partial class MainWindowViewModel : ObservableObject
{
    private readonly AuthService _authService;
    private readonly AsistenciaService _asistenciaService;

    [ObservableProperty]
    private object? _currentView;

    [ObservableProperty]
    private string _currentViewTitle = "Login";

    public MainWindowViewModel(AuthService authService, AsistenciaService asistenciaService)
    {
        _authService = authService;
        _asistenciaService = asistenciaService;
        // The window opens on the login screen, matching the initial "Login" title.
        CurrentView = new LoginViewModel(authService, this);
    }

    public void NavigateToLogin()
    {
        CurrentViewTitle = "Login";
        CurrentView = new LoginViewModel(_authService, this);
    }

    public void NavigateToDashboard()
    {
        CurrentViewTitle = "Panel Principal";
        CurrentView = new DashboardViewModel(_authService, _asistenciaService, this);
    }

    public void NavigateToAsistencia(Models.CursoAbierto curso)
    {
        CurrentViewTitle = "Asistencia";
        // The chosen course is handed to the new attendance screen when it is constructed.
        CurrentView = new AsistenciaViewModel(_asistenciaService, _authService, curso, this);
    }

    public void NavigateToPerfil()
    {
        CurrentViewTitle = "Mi Perfil";
        CurrentView = new PerfilViewModel(_authService, this);
    }

    // Para binding desde vistas
    public string UsuarioActual => _authService.CurrentUser?.NombreCompleto ?? "";
}
