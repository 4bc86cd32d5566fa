/*
 * Thin layer between the view models and the two repositories: course and student lookups pass
 * straight to CursoRepository, while session and attendance calls go to AsistenciaRepository
 * stamped with the local clock. Dates come from DateTime.Today or DateTime.Now, and times are
 * formatted as 24-hour "HH:mm", so 14:05:37 is stored as "14:05" and the seconds are dropped.
 * Active-session and attendance lookups are made for today's date only.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Asistencia.Data.Repositories;
using Asistencia.Models;

namespace Asistencia.Services;

public class AsistenciaService
{
    private readonly CursoRepository _cursoRepo;
    private readonly AsistenciaRepository _asistenciaRepo;

    public AsistenciaService(CursoRepository cursoRepo, AsistenciaRepository asistenciaRepo)
    {
        _cursoRepo = cursoRepo;
        _asistenciaRepo = asistenciaRepo;
    }

    public Task<List<CursoAbierto>> ObtenerCursosProfesorAsync(string profesorRun) =>
        _cursoRepo.BuscarCursosPorProfesorAsync(profesorRun);

    public Task<CursoAbierto?> ObtenerCursoAsync(int idCursoAbierto) =>
        _cursoRepo.BuscarCursoAbiertoPorIdAsync(idCursoAbierto);

    public Task<List<DetalleContrato>> ObtenerAlumnosAsync(int idCursoAbierto) =>
        _cursoRepo.BuscarAlumnosPorCursoAsync(idCursoAbierto);

    /// <summary>
    /// The search uses DateTime.Today, so which session counts as active depends on the local
    /// calendar day.
    /// </summary>
    public Task<AsistenciaProfesor?> BuscarSesionActivaAsync(int idCursoAbierto) =>
        _asistenciaRepo.BuscarSesionActivaAsync(idCursoAbierto, DateTime.Today);

    public async Task<AsistenciaProfesor> IniciarSesionAsync(int idCursoAbierto, string rut)
    {
        // A single Now reading supplies both the date and the "HH:mm" start time, so the two
        // describe the same instant.
        var now = DateTime.Now;
        return await _asistenciaRepo.IniciarSesionAsync(idCursoAbierto, rut, now.Date, now.ToString("HH:mm"));
    }

    public async Task<bool> FinalizarSesionAsync(int idSesion)
    {
        return await _asistenciaRepo.FinalizarSesionAsync(idSesion, DateTime.Now.ToString("HH:mm"));
    }

    public Task<Dictionary<int, int>> ObtenerAsistenciaAlumnosAsync(int idCursoAbierto) =>
        _asistenciaRepo.ObtenerAsistenciaAlumnosAsync(idCursoAbierto, DateTime.Today);

    public async Task GuardarAsistenciaAlumnoAsync(int idDetalleContrato, int tipoAsistencia)
    {
        await _asistenciaRepo.GuardarAsistenciaAlumnoAsync(
            idDetalleContrato, DateTime.Today, DateTime.Now.ToString("HH:mm"), tipoAsistencia);
    }
}
