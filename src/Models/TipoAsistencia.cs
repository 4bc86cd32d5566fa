/*
 * Defines the numeric attendance kinds stored in AsistenciaAlumno.IdTipoAsistencia. Nombre maps
 * each one to its label and returns "Desconocido" for any other value, 0 included.
 */
namespace Asistencia.Models;

public static class TipoAsistencia
{
    public const int Presente = 1;
    public const int Tardanza = 2;
    public const int Ausente = 3;

    public static string Nombre(int id) => id switch
    {
        Presente => "Presente",
        Tardanza => "Tardanza",
        Ausente => "Ausente",
        _ => "Desconocido"
    };
}
