/*
 * Holds a teacher account keyed by RutPasaporte. Clave holds either a prefixed PBKDF2 hash or an
 * older encrypted value, and CryptoHelper reads it. While CrearClave is true, login is refused
 * until CrearClaveAsync stores a password and clears the flag.
 */
using System.ComponentModel.DataAnnotations;

namespace Asistencia.Models;

public class Profesor
{
    [Key]
    [MaxLength(20)]
    public string RutPasaporte { get; set; } = string.Empty;

    [MaxLength(100)]
    public string Nombre { get; set; } = string.Empty;

    [MaxLength(100)]
    public string Paterno { get; set; } = string.Empty;

    [MaxLength(100)]
    public string Materno { get; set; } = string.Empty;

    [MaxLength(200)]
    public string Email { get; set; } = string.Empty;

    [MaxLength(20)]
    public string Fono { get; set; } = string.Empty;

    [MaxLength(300)]
    public string Direccion { get; set; } = string.Empty;

    [MaxLength(500)]
    public string Clave { get; set; } = string.Empty;

    public bool CrearClave { get; set; }

    public string NombreCompleto => $"{Nombre} {Paterno} {Materno}".Trim();
}
