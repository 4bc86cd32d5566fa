/*
 * Represents a scheduled run of a Curso in a given room and campus, taught by the teacher whose
 * RutPasaporte equals ProfesorRun. Two read-only properties format the course for display.
 */
using System.ComponentModel.DataAnnotations;

namespace Asistencia.Models;

public class CursoAbierto
{
    [Key]
    public int IdCursoAbierto { get; set; }
    public int IdCursos { get; set; }

    [MaxLength(50)]
    public string Sala { get; set; } = string.Empty;

    [MaxLength(100)]
    public string Sede { get; set; } = string.Empty;

    [MaxLength(10)]
    public string HoraInicio { get; set; } = string.Empty;

    [MaxLength(10)]
    public string HoraFin { get; set; } = string.Empty;

    public DateTime FechaInicio { get; set; }
    public DateTime FechaTermino { get; set; }

    [MaxLength(20)]
    public string ProfesorRun { get; set; } = string.Empty;

    public Curso? Curso { get; set; }

    /// <summary>
    /// This property has only a getter, so EF does not map it to a column; dd/MM/yyyy pads the day
    /// and month to two digits.
    /// </summary>
    public string Periodo => $"{FechaInicio:dd/MM/yyyy} - {FechaTermino:dd/MM/yyyy}";

    public string Horario => $"{HoraInicio} - {HoraFin}";
}
