/*
 * Defines the SQLite store for the attendance program with EF Core: six entity sets, their foreign
 * keys, the composite key of student marks, and seed rows. Each new context builds a file path
 * under the user's local application data folder and creates that folder if needed. OnConfiguring
 * then points SQLite at that file, so every instance built with the parameterless constructor
 * opens the same database. OnModelCreating wires each relation as a one-way reference, using
 * WithMany() with no collection on the principal side, and then calls SeedData so the seed rows
 * become part of the model.
 */
using Asistencia.Models;
using Microsoft.EntityFrameworkCore;

namespace Asistencia.Data;

public class AppDbContext : DbContext
{
    public DbSet<Profesor> Profesores => Set<Profesor>();
    public DbSet<Curso> Cursos => Set<Curso>();
    public DbSet<CursoAbierto> CursosAbiertos => Set<CursoAbierto>();
    public DbSet<DetalleContrato> DetallesContrato => Set<DetalleContrato>();
    public DbSet<AsistenciaProfesor> AsistenciasProfesor => Set<AsistenciaProfesor>();
    public DbSet<AsistenciaAlumno> AsistenciasAlumno => Set<AsistenciaAlumno>();

    /// <summary>
    /// Full path of the SQLite file, fixed once in the constructor and read by OnConfiguring each
    /// time the context is configured.
    /// </summary>
    public string DbPath { get; }

    public AppDbContext()
    {
        var folder = Environment.GetFolderPath(
            Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
        var appFolder = Path.Combine(folder, "Asistencia");
        // CreateDirectory does nothing when the folder already exists; without it, opening the
        // database file in a missing folder would fail.
        Directory.CreateDirectory(appFolder);
        DbPath = Path.Combine(appFolder, "asistencia.db");
    }

    protected override void OnConfiguring(DbContextOptionsBuilder options)
        => options.UseSqlite($"Data Source={DbPath}");

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // None of Curso, CursoAbierto or DetalleContrato exposes a collection of its dependents,
        // so WithMany() is called empty and each foreign key is named here.
        modelBuilder.Entity<CursoAbierto>()
            .HasOne(c => c.Curso)
            .WithMany()
            .HasForeignKey(c => c.IdCursos);

        modelBuilder.Entity<DetalleContrato>()
            .HasOne(d => d.CursoAbierto)
            .WithMany()
            .HasForeignKey(d => d.IdCursoAbierto);

        modelBuilder.Entity<AsistenciaProfesor>()
            .HasOne(a => a.CursoAbierto)
            .WithMany()
            .HasForeignKey(a => a.IdCursoAbierto);

        // AsistenciaAlumno has no [Key] attribute, so this composite key of contract and
        // FechaAsistencia is what identifies a mark; the key uses the full DateTime, time of day
        // included, and a second row with the same pair cannot be saved.
        modelBuilder.Entity<AsistenciaAlumno>()
            .HasKey(a => new { a.IdDetalleContrato, a.FechaAsistencia });
        modelBuilder.Entity<AsistenciaAlumno>()
            .HasOne(a => a.DetalleContrato)
            .WithMany()
            .HasForeignKey(a => a.IdDetalleContrato);

        // HasData rows must carry explicit key values, which is why every seed object sets its Id
        // or RutPasaporte.
        SeedData(modelBuilder);
    }

    private static void SeedData(ModelBuilder modelBuilder)
    {
        // The seeded teacher has CrearClave set, so LoginAsync and AutenticarAsync refuse it until
        // CrearClaveAsync stores a hash and clears the flag.
        modelBuilder.Entity<Profesor>().HasData(
            new Profesor
            {
                RutPasaporte = "12345678-9",
                Nombre = "Juan",
                Paterno = "Perez",
                Materno = "Gonzalez",
                Email = "juan.perez@instituto.example",
                Fono = "+56912345678",
                Direccion = "Calle Ejemplo 1234, Ciudad",
                Clave = "",
                CrearClave = true
            }
        );

        modelBuilder.Entity<Curso>().HasData(
            new Curso { IdCursos = 1, NombreCurso = "English Basic A1" },
            new Curso { IdCursos = 2, NombreCurso = "English Intermediate B1" },
            new Curso { IdCursos = 3, NombreCurso = "English Advanced C1" }
        );

        // Both open courses link to the seeded teacher only through ProfesorRun, a plain string
        // with no relation configured, so the database does not check that link.
        modelBuilder.Entity<CursoAbierto>().HasData(
            new CursoAbierto
            {
                IdCursoAbierto = 1,
                IdCursos = 1,
                Sala = "Sala 101",
                Sede = "Providencia",
                HoraInicio = "09:00",
                HoraFin = "10:30",
                FechaInicio = new DateTime(2026, 3, 1),
                FechaTermino = new DateTime(2026, 7, 31),
                ProfesorRun = "12345678-9"
            },
            new CursoAbierto
            {
                IdCursoAbierto = 2,
                IdCursos = 2,
                Sala = "Sala 202",
                Sede = "Las Condes",
                HoraInicio = "14:00",
                HoraFin = "15:30",
                FechaInicio = new DateTime(2026, 3, 1),
                FechaTermino = new DateTime(2026, 7, 31),
                ProfesorRun = "12345678-9"
            }
        );

        // Contracts 1 and 2 enrol in open course 1 and contract 3 in open course 2, so
        // BuscarAlumnosPorCursoAsync(1) returns two rows and BuscarAlumnosPorCursoAsync(2) returns
        // one.
        modelBuilder.Entity<DetalleContrato>().HasData(
            new DetalleContrato
            {
                IdDetalleContrato = 1, IdCursoAbierto = 1,
                AP_Paterno = "Garcia", AP_Materno = "Lopez",
                Nombres = "Maria", Email = "maria.garcia@correo.example", Telefono = "+56998765432"
            },
            new DetalleContrato
            {
                IdDetalleContrato = 2, IdCursoAbierto = 1,
                AP_Paterno = "Rodriguez", AP_Materno = "Soto",
                Nombres = "Carlos", Email = "carlos.rodriguez@correo.example", Telefono = "+56987654321"
            },
            new DetalleContrato
            {
                IdDetalleContrato = 3, IdCursoAbierto = 2,
                AP_Paterno = "Martinez", AP_Materno = "Fernandez",
                Nombres = "Ana", Email = "ana.martinez@correo.example", Telefono = "+56976543210"
            }
        );
    }
}
