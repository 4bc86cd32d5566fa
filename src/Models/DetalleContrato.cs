/*
 * Represents one student's enrolment in one open course, with contact details; attendance marks
 * refer to it by IdDetalleContrato.
 */
using System.ComponentModel.DataAnnotations;

namespace Asistencia.Models;

public class DetalleContrato
{
    [Key]
    public int IdDetalleContrato { get; set; }
    public int IdCursoAbierto { get; set; }

    [MaxLength(100)]
    public string AP_Paterno { get; set; } = string.Empty;

    [MaxLength(100)]
    public string AP_Materno { get; set; } = string.Empty;

    [MaxLength(100)]
    public string Nombres { get; set; } = string.Empty;

    [MaxLength(200)]
    public string Email { get; set; } = string.Empty;

    [MaxLength(20)]
    public string Telefono { get; set; } = string.Empty;

    public CursoAbierto? CursoAbierto { get; set; }

    /// <summary>
    /// Example: names "X", paternal surname "Y" and an empty maternal surname give "X Y ", which
    /// Trim turns into "X Y"; an empty middle part still leaves two spaces inside the string.
    /// </summary>
    public string NombreCompleto => $"{Nombres} {AP_Paterno} {AP_Materno}".Trim();
}
