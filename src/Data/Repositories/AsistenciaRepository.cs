/*
 * Reads and writes the two attendance tables. A teacher session starts in IniciarSesionAsync,
 * which adds a row with Estado "Activa", and ends in FinalizarSesionAsync, which records the end
 * time and sets "Finalizada"; BuscarSesionActivaAsync finds an open session by course and calendar
 * day. Student marks are kept per contract and day. ObtenerAsistenciaAlumnosAsync returns them as
 * a map for one course, and GuardarAsistenciaAlumnoAsync inserts a mark or overwrites the existing
 * one. Dates are compared on their .Date part, so the time of day on the parameters does not
 * affect matching.
 */
using Asistencia.Models;
using Microsoft.EntityFrameworkCore;

namespace Asistencia.Data.Repositories;

public class AsistenciaRepository
{
    private readonly AppDbContext _context;

    public AsistenciaRepository(AppDbContext context)
    {
        _context = context;
    }

    public async Task<AsistenciaProfesor?> BuscarSesionActivaAsync(int idCursoAbierto, DateTime fecha)
    {
        // If several active rows match, FirstOrDefaultAsync returns one of them; no ordering is
        // set, so which one is not defined.
        return await _context.AsistenciasProfesor
            .FirstOrDefaultAsync(a =>
                a.IdCursoAbierto == idCursoAbierto &&
                a.FechaAsistencia.Date == fecha.Date &&
                a.Estado == "Activa");
    }

    public async Task<AsistenciaProfesor> IniciarSesionAsync(
        int idCursoAbierto, string rut, DateTime fecha, string horaInicio)
    {
        var sesion = new AsistenciaProfesor
        {
            IdCursoAbierto = idCursoAbierto,
            RutPasaporte = rut,
            FechaAsistencia = fecha,
            HoraInicio = horaInicio,
            Estado = "Activa"
        };
        _context.AsistenciasProfesor.Add(sesion);
        // Saving at once fills the generated Id on sesion, and that Id is what
        // FinalizarSesionAsync later takes as idSesion.
        await _context.SaveChangesAsync();
        return sesion;
    }

    public async Task<bool> FinalizarSesionAsync(int idSesion, string horaFin)
    {
        // FindAsync checks tracked entities before querying. Any existing session is closed
        // whatever its current Estado, and an unknown id returns false.
        var sesion = await _context.AsistenciasProfesor.FindAsync(idSesion);
        if (sesion == null) return false;

        sesion.HoraFin = horaFin;
        sesion.Estado = "Finalizada";
        await _context.SaveChangesAsync();
        return true;
    }

    public async Task<Dictionary<int, int>> ObtenerAsistenciaAlumnosAsync(
        int idCursoAbierto, DateTime fecha)
    {
        // The contracts are loaded first so their ids can be turned into an IN filter on the marks
        // query.
        var alumnos = await _context.DetallesContrato
            .Where(d => d.IdCursoAbierto == idCursoAbierto)
            .ToListAsync();

        var asistencias = await _context.AsistenciasAlumno
            .Where(a => alumnos.Select(al => al.IdDetalleContrato).Contains(a.IdDetalleContrato) &&
                        a.FechaAsistencia.Date == fecha.Date)
            .ToListAsync();

        // Example: course 1 with contracts 1 and 2 gives {1: 1, 2: 3} when one student is present
        // and the other absent; a student with no mark that day has no entry at all, not a default
        // value.
        return asistencias.ToDictionary(a => a.IdDetalleContrato, a => a.IdTipoAsistencia);
    }

    public async Task GuardarAsistenciaAlumnoAsync(
        int idDetalleContrato, DateTime fecha, string hora, int tipoAsistencia)
    {
        // The match is on the day, not the exact DateTime, so a second save on the same day
        // updates the row; the FechaAsistencia stored by the first save, which is part of the key,
        // stays as it was.
        var existing = await _context.AsistenciasAlumno
            .FirstOrDefaultAsync(a =>
                a.IdDetalleContrato == idDetalleContrato &&
                a.FechaAsistencia.Date == fecha.Date);

        if (existing != null)
        {
            existing.IdTipoAsistencia = tipoAsistencia;
            existing.Hora = hora;
        }
        else
        {
            _context.AsistenciasAlumno.Add(new AsistenciaAlumno
            {
                IdDetalleContrato = idDetalleContrato,
                FechaAsistencia = fecha,
                Hora = hora,
                IdTipoAsistencia = tipoAsistencia
            });
        }
        try
        {
            await _context.SaveChangesAsync();
        }
        catch
        {
            // The context lives as long as the program: a mark that failed to save must not stay
            // pending, to be written by the next save.
            _context.ChangeTracker.Clear();
            throw;
        }
    }
}
