/*
 * Looks up and updates teachers by RutPasaporte, their primary key. ActualizarClaveAsync stores
 * whatever string it receives, so AuthService hashes the password first. It also clears
 * CrearClave, and clearing that flag is what lets AutenticarAsync succeed afterwards. Each update
 * method returns false when no teacher matches.
 */
using Asistencia.Helpers;
using Asistencia.Models;
using Microsoft.EntityFrameworkCore;

namespace Asistencia.Data.Repositories;

public class ProfesorRepository
{
    private readonly AppDbContext _context;

    public ProfesorRepository(AppDbContext context)
    {
        _context = context;
    }

    public async Task<Profesor?> BuscarPorRutAsync(string rut)
    {
        return await _context.Profesores
            .FirstOrDefaultAsync(p => p.RutPasaporte == rut);
    }

    public async Task<bool> ActualizarClaveAsync(string rut, string nuevaClave)
    {
        var profesor = await _context.Profesores
            .FirstOrDefaultAsync(p => p.RutPasaporte == rut);
        if (profesor == null) return false;

        profesor.Clave = nuevaClave;
        profesor.CrearClave = false;
        await _context.SaveChangesAsync();
        return true;
    }

    public async Task<bool> ActualizarEmailAsync(string rut, string email)
    {
        var profesor = await _context.Profesores
            .FirstOrDefaultAsync(p => p.RutPasaporte == rut);
        if (profesor == null) return false;

        profesor.Email = email;
        await _context.SaveChangesAsync();
        return true;
    }

    /// <summary>
    /// Returns null for an unknown rut, a password not yet created, or a mismatch. A stored value
    /// without the hash prefix is checked by decryption and, on success, replaced by a fresh hash
    /// in the same call, so each older password is converted at its first successful check.
    /// </summary>
    public async Task<Profesor?> AutenticarAsync(string rut, string clave)
    {
        var profesor = await _context.Profesores
            .FirstOrDefaultAsync(p => p.RutPasaporte == rut);

        if (profesor == null) return null;
        if (profesor.CrearClave) return null;

        if (!CryptoHelper.Verificar(clave, profesor.Clave)) return null;

        if (!CryptoHelper.EsHash(profesor.Clave))
        {
            profesor.Clave = CryptoHelper.Hashear(clave);
            await _context.SaveChangesAsync();
        }
        return profesor;
    }
}
