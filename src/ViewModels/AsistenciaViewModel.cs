/*
 * Drives the attendance screen for one open course. The constructor fills the header and starts
 * InitAsync, which reads the active session and the roster with its saved types, builds one row
 * per student and sets the counters. Each row keeps its type plus a label and color derived from
 * it. MarcarAlumnoAsync advances a row's type, saves it, and restores the old type if the save
 * throws. The session commands set EnSesion, which gates marking, and every change to row types is
 * followed by ActualizarContadores so the three totals match the list.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Asistencia.Models;
using Asistencia.Services;

namespace Asistencia.ViewModels;

public partial class AsistenciaViewModel : ObservableObject
{
    private readonly AsistenciaService _asistenciaService;
    private readonly AuthService _authService;
    private readonly MainWindowViewModel _mainVm;
    /// <summary>
    /// The open course for this screen; its IdCursoAbierto keys every service call here.
    /// </summary>
    private readonly CursoAbierto _curso;

    [ObservableProperty] private string _nombreCurso = string.Empty;
    [ObservableProperty] private string _infoCurso = string.Empty;
    /// <summary>
    /// Set from the service at load and by the start and finish commands; checked before any mark
    /// is accepted.
    /// </summary>
    [ObservableProperty] private bool _enSesion;
    [ObservableProperty] private int _totalAlumnos;
    [ObservableProperty] private int _presentes;
    [ObservableProperty] private int _tardanzas;
    [ObservableProperty] private int _ausentes;

    public ObservableCollection<AlumnoAsistenciaViewModel> Alumnos { get; } = new();

    public AsistenciaViewModel(AsistenciaService asistenciaService, AuthService authService, CursoAbierto curso, MainWindowViewModel mainVm)
    {
        _asistenciaService = asistenciaService;
        _authService = authService;
        _mainVm = mainVm;
        _curso = curso;

        // Falls back to "Curso" when the course reference is null.
        NombreCurso = curso.Curso?.NombreCurso ?? "Curso";
        InfoCurso = $"{curso.Sala} | {curso.Sede} | {curso.HoraInicio} - {curso.HoraFin}";

        // Fire-and-forget: the constructor returns before the list loads; InitAsync shows its own errors.
        _ = InitAsync();
    }

    private async Task InitAsync()
    {
        try
        {
            var sesion = await _asistenciaService.BuscarSesionActivaAsync(_curso.IdCursoAbierto);
            EnSesion = sesion != null;

            var alumnos = await _asistenciaService.ObtenerAlumnosAsync(_curso.IdCursoAbierto);
            // Keyed by IdDetalleContrato, the same key each row is looked up by below.
            var asistencias = await _asistenciaService.ObtenerAsistenciaAlumnosAsync(_curso.IdCursoAbierto);

            // Reached only after all three reads succeed, so a failed read leaves the list as it
            // was; clearing also keeps a repeated load from duplicating rows.
            Alumnos.Clear();
            foreach (var alumno in alumnos)
            {
                // Students with no saved record start as absent.
                int tipo = asistencias.TryGetValue(alumno.IdDetalleContrato, out var t) ? t : TipoAsistencia.Ausente;
                Alumnos.Add(new AlumnoAsistenciaViewModel(alumno, tipo));
            }

            TotalAlumnos = Alumnos.Count;
            ActualizarContadores();

            MensajeEstado = EnSesion ? "Sesion en curso - Puede registrar asistencia" : "Inicie la sesion para registrar asistencia";
        }
        catch (Exception ex)
        {
            // GetBaseException unwraps nested exceptions so the innermost message is shown.
            MensajeEstado = ex.GetBaseException().Message;
        }
    }

    [ObservableProperty] private string _mensajeEstado = string.Empty;

    [RelayCommand]
    private async Task IniciarSesionAsync()
    {
        // With no logged-in user nothing happens, not even a status message.
        if (_authService.CurrentUser == null) return;
        await _asistenciaService.IniciarSesionAsync(_curso.IdCursoAbierto, _authService.CurrentUser.RutPasaporte);
        EnSesion = true;
        MensajeEstado = "Sesion iniciada - Registre la asistencia de los alumnos";
    }

    [RelayCommand]
    private async Task FinalizarSesionAsync()
    {
        // Asks the service again rather than keeping the session found at load, so a session
        // started on this screen is found too; with none, only local state is reset.
        var sesion = await _asistenciaService.BuscarSesionActivaAsync(_curso.IdCursoAbierto);
        if (sesion != null)
        {
            await _asistenciaService.FinalizarSesionAsync(sesion.Id);
        }
        // Set to false even when no session was found, which blocks further marks.
        EnSesion = false;
        MensajeEstado = "Sesion finalizada";
    }

    [RelayCommand]
    private async Task MarcarAlumnoAsync(AlumnoAsistenciaViewModel alumno)
    {
        // A null row or a closed session ignores the click.
        if (alumno == null || !EnSesion) return;
        // The new type is set in memory before saving; if the save throws, the row goes back to the
        // saved type.
        var anterior = alumno.TipoAsistencia;
        alumno.CiclarTipoAsistencia();
        try
        {
            await _asistenciaService.GuardarAsistenciaAlumnoAsync(alumno.IdDetalleContrato, alumno.TipoAsistencia);
        }
        catch (Exception ex)
        {
            alumno.TipoAsistencia = anterior;
            alumno.ActualizarDisplay();
            MensajeEstado = ex.GetBaseException().Message;
        }
        // Runs after both success and rollback, so the totals follow the row's final type.
        ActualizarContadores();
    }

    [RelayCommand]
    private void Volver()
    {
        _mainVm.NavigateToDashboard();
    }

    /// <summary>
    /// Recounts every row on each call; an unknown type falls in none of the three counts, so the
    /// sums may be less than TotalAlumnos.
    /// </summary>
    private void ActualizarContadores()
    {
        // For example, rows Presente, Presente, Tardanza give Presentes 2, Tardanzas 1, Ausentes
        // 0.
        Presentes = Alumnos.Count(a => a.TipoAsistencia == TipoAsistencia.Presente);
        Tardanzas = Alumnos.Count(a => a.TipoAsistencia == TipoAsistencia.Tardanza);
        Ausentes = Alumnos.Count(a => a.TipoAsistencia == TipoAsistencia.Ausente);
    }
}

public partial class AlumnoAsistenciaViewModel : ObservableObject
{
    public int IdDetalleContrato { get; }
    public string NombreCompleto { get; }

    /// <summary>
    /// The text and color below are derived from this only when ActualizarDisplay runs, so code
    /// that sets it directly must call that too, as the rollback does.
    /// </summary>
    [ObservableProperty] private int _tipoAsistencia;
    [ObservableProperty] private string _tipoAsistenciaTexto;
    [ObservableProperty] private string _tipoAsistenciaColor;

    public AlumnoAsistenciaViewModel(DetalleContrato alumno, int tipoInicial)
    {
        IdDetalleContrato = alumno.IdDetalleContrato;
        NombreCompleto = alumno.NombreCompleto;
        TipoAsistencia = tipoInicial;
        ActualizarDisplay();
    }

    /// <summary>
    /// Any type other than present or late moves to present, so an unknown type re-enters the cycle.
    /// </summary>
    public void CiclarTipoAsistencia()
    {
        // Ciclar: Ausente -> Presente -> Tardanza -> Ausente
        TipoAsistencia = TipoAsistencia switch
        {
            Models.TipoAsistencia.Presente => Models.TipoAsistencia.Tardanza,
            Models.TipoAsistencia.Tardanza => Models.TipoAsistencia.Ausente,
            _ => Models.TipoAsistencia.Presente
        };
        ActualizarDisplay();
    }

    public void ActualizarDisplay()
    {
        // The label comes from TipoAsistencia.Nombre for the current value.
        TipoAsistenciaTexto = Models.TipoAsistencia.Nombre(TipoAsistencia);
        // Present green, late amber, anything else red.
        TipoAsistenciaColor = TipoAsistencia switch
        {
            Models.TipoAsistencia.Presente => "#28A745",
            Models.TipoAsistencia.Tardanza => "#FFC107",
            _ => "#DC3545"
        };
    }
}
