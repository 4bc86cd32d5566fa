/*
 * Backs the teacher's home screen. The constructor shows the logged-in user's name and starts
 * loading that user's courses into Cursos, whose count feeds TotalCursos. The commands pass a
 * chosen course, the profile or logout on to MainWindowViewModel for navigation.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Asistencia.Models;
using Asistencia.Services;

namespace Asistencia.ViewModels;

public partial class DashboardViewModel : ObservableObject
{
    private readonly AuthService _authService;
    private readonly AsistenciaService _asistenciaService;
    private readonly MainWindowViewModel _mainVm;

    [ObservableProperty] private string _nombreProfesor = string.Empty;
    [ObservableProperty] private int _totalCursos;

    public ObservableCollection<CursoAbierto> Cursos { get; } = new();

    public DashboardViewModel(AuthService authService, AsistenciaService asistenciaService, MainWindowViewModel mainVm)
    {
        _authService = authService;
        _asistenciaService = asistenciaService;
        _mainVm = mainVm;

        NombreProfesor = authService.CurrentUser?.Nombre ?? "";
        // Not awaited, so the list fills after the constructor returns; exceptions from the load
        // are not caught here.
        _ = LoadCursosAsync();
    }

    private async Task LoadCursosAsync()
    {
        // Without a logged-in user the list stays empty and TotalCursos stays 0.
        if (_authService.CurrentUser == null) return;
        var cursos = await _asistenciaService.ObtenerCursosProfesorAsync(_authService.CurrentUser.RutPasaporte);
        Cursos.Clear();
        foreach (var c in cursos) Cursos.Add(c);
        TotalCursos = Cursos.Count;
    }

    [RelayCommand]
    private void AbrirAsistencia(CursoAbierto curso)
    {
        // A null parameter is ignored, so nothing navigates.
        if (curso != null)
            _mainVm.NavigateToAsistencia(curso);
    }

    [RelayCommand]
    private void AbrirPerfil()
    {
        _mainVm.NavigateToPerfil();
    }

    [RelayCommand]
    private void CerrarSesion()
    {
        _authService.Logout();
        _mainVm.NavigateToLogin();
    }
}
