/*
 * Keeps the logged-in teacher and runs input checks before calling ProfesorRepository. LoginAsync
 * sets CurrentUser only when it succeeds. ActualizarEmailAsync and CambiarClaveAsync act on that
 * user and report an error when none is set, and Logout clears it. Bad input comes back as a false
 * flag with a Spanish message for the screen, and passwords are hashed here before they reach the
 * repository.
 */
using Asistencia.Data.Repositories;
using Asistencia.Helpers;
using Asistencia.Models;

namespace Asistencia.Services;

public class AuthService
{
    private readonly ProfesorRepository _profesorRepo;
    /// <summary>
    /// Null until a LoginAsync succeeds, and null again after Logout.
    /// </summary>
    private Profesor? _currentUser;

    public AuthService(ProfesorRepository profesorRepo)
    {
        _profesorRepo = profesorRepo;
    }

    public Profesor? CurrentUser => _currentUser;

    public async Task<(bool Success, string Message)> LoginAsync(string rut, string password)
    {
        if (string.IsNullOrWhiteSpace(rut) || string.IsNullOrWhiteSpace(password))
            return (false, "Ingrese usuario y contraseña");

        var profesor = await _profesorRepo.BuscarPorRutAsync(rut);
        if (profesor == null)
            return (false, "Usuario no encontrado");

        // Checked here too so the user gets a distinct message; AutenticarAsync alone would return
        // null, which would show as a wrong password.
        if (profesor.CrearClave)
            return (false, "Debe crear su contraseña primero");

        var authenticated = await _profesorRepo.AutenticarAsync(rut, password);
        if (authenticated == null)
            return (false, "Contraseña incorrecta");

        _currentUser = authenticated;
        return (true, "Inicio de sesión exitoso");
    }

    /// <summary>
    /// Needs no active session and acts on whatever rut is passed; a false result from the
    /// repository means no teacher has that rut. A 5-character password such as "abc12" is refused.
    /// </summary>
    public async Task<(bool Success, string Message)> CrearClaveAsync(string rut, string nuevaClave, string confirmarClave)
    {
        if (string.IsNullOrWhiteSpace(nuevaClave))
            return (false, "Ingrese una contraseña");

        if (nuevaClave.Length < 6)
            return (false, "La contraseña debe tener al menos 6 caracteres");

        if (nuevaClave != confirmarClave)
            return (false, "Las contraseñas no coinciden");

        var hash = CryptoHelper.Hashear(nuevaClave);
        var result = await _profesorRepo.ActualizarClaveAsync(rut, hash);

        return result 
            ? (true, "Contraseña creada exitosamente") 
            : (false, "Error al crear contraseña");
    }

    public async Task<(bool Success, string Message)> ActualizarEmailAsync(string email)
    {
        if (_currentUser == null)
            return (false, "No hay sesión activa");

        // Only a non-blank value containing "@" is accepted, so even "a@" passes.
        if (string.IsNullOrWhiteSpace(email) || !email.Contains("@"))
            return (false, "Ingrese un email válido");

        var result = await _profesorRepo.ActualizarEmailAsync(_currentUser.RutPasaporte, email);
        
        if (result)
        {
            // Keeps the in-memory user matching the saved email.
            _currentUser.Email = email;
            return (true, "Email actualizado exitosamente");
        }

        return (false, "Error al actualizar email");
    }

    public async Task<(bool Success, string Message)> CambiarClaveAsync(string claveActual, string nuevaClave, string confirmarClave)
    {
        if (_currentUser == null)
            return (false, "No hay sesión activa");

        if (string.IsNullOrWhiteSpace(claveActual))
            return (false, "Ingrese la contraseña actual");

        if (string.IsNullOrWhiteSpace(nuevaClave) || nuevaClave.Length < 6)
            return (false, "La nueva contraseña debe tener al menos 6 caracteres");

        if (nuevaClave != confirmarClave)
            return (false, "Las contraseñas no coinciden");

        // Checks the current password the same way login does; for an older encrypted value this
        // also rehashes it, just before the new hash replaces it.
        var authenticated = await _profesorRepo.AutenticarAsync(_currentUser.RutPasaporte, claveActual);
        if (authenticated == null)
            return (false, "La contraseña actual es incorrecta");

        var hash = CryptoHelper.Hashear(nuevaClave);
        var result = await _profesorRepo.ActualizarClaveAsync(_currentUser.RutPasaporte, hash);

        return result 
            ? (true, "Contraseña cambiada exitosamente") 
            : (false, "Error al cambiar contraseña");
    }

    public void Logout()
    {
        _currentUser = null;
    }
}
