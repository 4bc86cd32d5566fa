/*
 * Records one student's mark for one day, keyed in AppDbContext by contract and FechaAsistencia; a
 * new object defaults to absent.
 */
using System.ComponentModel.DataAnnotations;

namespace Asistencia.Models;

public class AsistenciaAlumno
{
    public int IdDetalleContrato { get; set; }
    public DateTime FechaAsistencia { get; set; }

    [MaxLength(10)]
    public string Hora { get; set; } = string.Empty;

    /// <summary>1=Presente, 2=Tardanza, 3=Ausente (por defecto)</summary>
    public int IdTipoAsistencia { get; set; } = TipoAsistencia.Ausente;

    public DetalleContrato? DetalleContrato { get; set; }
}
