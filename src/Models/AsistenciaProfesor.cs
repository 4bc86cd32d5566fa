/*
 * Represents a teacher's class session for one open course and date, with its start and end times
 * kept as short strings. AsistenciaRepository moves Estado from "Activa" to "Finalizada", and
 * HoraFin stays empty until that happens.
 */
using System.ComponentModel.DataAnnotations;

namespace Asistencia.Models;

public class AsistenciaProfesor
{
    [Key]
    public int Id { get; set; }
    public int IdCursoAbierto { get; set; }

    [MaxLength(20)]
    public string RutPasaporte { get; set; } = string.Empty;

    public DateTime FechaAsistencia { get; set; }

    [MaxLength(10)]
    public string HoraInicio { get; set; } = string.Empty;

    [MaxLength(10)]
    public string HoraFin { get; set; } = string.Empty;

    [MaxLength(20)]
    public string Estado { get; set; } = "Activa";

    public bool Temporal { get; set; }

    public CursoAbierto? CursoAbierto { get; set; }
}
