/*
 * Runs read-only queries over open courses and the contracts enrolled in them. The two course
 * lookups load the Curso navigation with Include so callers can read the course name; without
 * Include, Curso would be null unless that entity was already tracked. BuscarAlumnosPorCursoAsync
 * returns an empty list when the course has no contracts or does not exist.
 */
using Asistencia.Models;
using Microsoft.EntityFrameworkCore;

namespace Asistencia.Data.Repositories;

public class CursoRepository
{
    private readonly AppDbContext _context;

    public CursoRepository(AppDbContext context)
    {
        _context = context;
    }

    public async Task<List<CursoAbierto>> BuscarCursosPorProfesorAsync(string profesorRun)
    {
        return await _context.CursosAbiertos
            .Include(c => c.Curso)
            .Where(c => c.ProfesorRun == profesorRun)
            .ToListAsync();
    }

    public async Task<CursoAbierto?> BuscarCursoAbiertoPorIdAsync(int idCursoAbierto)
    {
        return await _context.CursosAbiertos
            .Include(c => c.Curso)
            .FirstOrDefaultAsync(c => c.IdCursoAbierto == idCursoAbierto);
    }

    public async Task<List<DetalleContrato>> BuscarAlumnosPorCursoAsync(int idCursoAbierto)
    {
        return await _context.DetallesContrato
            .Where(d => d.IdCursoAbierto == idCursoAbierto)
            .ToListAsync();
    }
}
