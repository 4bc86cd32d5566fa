/*
 * Represents a catalog course, which open courses refer to by IdCursos.
 */
using System.ComponentModel.DataAnnotations;

namespace Asistencia.Models;

public class Curso
{
    [Key]
    public int IdCursos { get; set; }

    [MaxLength(200)]
    public string NombreCurso { get; set; } = string.Empty;
}
