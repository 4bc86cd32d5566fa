/*
 * Drives the program end to end through MainWindowViewModel. Each test starts it as App does over
 * a fresh database, moves between the login, dashboard, attendance and profile views by their
 * commands, and checks both the view models and the saved rows. Opening a new AppDbContext after a
 * command reads what the services actually stored. The seeded data fix the expected values: one
 * teacher, two open courses and three contract details.
 */
using Asistencia.Data;
using Asistencia.Helpers;
using Asistencia.ViewModels;

namespace Asistencia.Tests;

/// <summary>One test for each thing a teacher does in the program, through MainWindowViewModel as App joins it.</summary>
public class FlujosTests : BaseDeDatosTemporal
{
    [Fact]
    public void Inicio_AbreElLoginYCreaLaBaseConSusDatos()
    {
        // Creating the view model alone is enough to create the database file under
        // XDG_DATA_HOME/Asistencia and seed it; no login is needed.
        var main = App.CrearMainWindowViewModel();

        Assert.IsType<LoginViewModel>(main.CurrentView);
        using var db = new AppDbContext();
        Assert.True(File.Exists(Path.Combine(Carpeta, "Asistencia", "asistencia.db")));
        Assert.Equal(Rut, Assert.Single(db.Profesores).RutPasaporte);
        Assert.Equal(2, db.CursosAbiertos.Count());
        Assert.Equal(3, db.DetallesContrato.Count());
    }

    [Fact]
    public async Task PrimeraClave_SeCreaEnElLoginYAbreElPanel()
    {
        var main = App.CrearMainWindowViewModel();
        // The seeded teacher has no password yet, so the first login attempt is refused and the
        // login view switches into its create-password mode.
        var login = await IngresarAsync(main, Rut, Clave);
        Assert.Equal("Debe crear su contraseña primero", login.ErrorMessage);
        Assert.True(login.DebeCrearClave);

        login.ConfirmarClave = Clave;
        await login.CrearClaveCommand.ExecuteAsync(null);
        // The stored value must differ from what CryptoHelper.Encriptar gives, so the new password
        // is not kept in that encrypted form.
        using (var db = new AppDbContext())
            Assert.NotEqual(CryptoHelper.Encriptar(Clave), db.Profesores.Single().Clave);

        // Logging out and back in checks that the normal login path accepts the password just
        // created.
        Assert.IsType<DashboardViewModel>(main.CurrentView).CerrarSesionCommand.Execute(null);
        await IngresarAsync(main, Rut, Clave);
        Assert.IsType<DashboardViewModel>(main.CurrentView);
    }

    [Fact]
    public async Task Login_ConClaveCorrecta_AbreElPanel()
    {
        var main = await IniciarConSesionAsync();

        Assert.IsType<DashboardViewModel>(main.CurrentView);
        Assert.Equal("Juan Perez Gonzalez", main.UsuarioActual);

        // A password saved encrypted, as before passwords were hashed, still logs in and is then
        // replaced by its hash.
        using (var db = new AppDbContext())
        {
            db.Profesores.Single().Clave = CryptoHelper.Encriptar(Clave);
            db.SaveChanges();
        }
        // A new view model is needed because main has already left the login view; it also reads
        // the rewritten row through a fresh context.
        var otra = App.CrearMainWindowViewModel();
        await IngresarAsync(otra, Rut, Clave);
        Assert.IsType<DashboardViewModel>(otra.CurrentView);
        using (var db = new AppDbContext())
            Assert.NotEqual(CryptoHelper.Encriptar(Clave), db.Profesores.Single().Clave);
    }

    [Fact]
    public async Task Panel_MuestraElProfesorYSusCursos()
    {
        var dashboard = Assert.IsType<DashboardViewModel>((await IniciarConSesionAsync()).CurrentView);

        Assert.Equal("Juan", dashboard.NombreProfesor);
        Assert.Equal(new[] { "English Basic A1", "English Intermediate B1" },
            dashboard.Cursos.Select(c => c.Curso!.NombreCurso));
        // Dates are shown as day/month/year and times as 24-hour hour:minute, each pair joined by
        // " - ".
        Assert.Equal("01/03/2026 - 31/07/2026", dashboard.Cursos[0].Periodo);
        Assert.Equal("09:00 - 10:30", dashboard.Cursos[0].Horario);
    }

    [Fact]
    public async Task TomarAsistencia_MuestraElCursoSusAlumnosYContadores()
    {
        var asistencia = AbrirCurso(await IniciarConSesionAsync());

        Assert.Equal("English Basic A1", asistencia.NombreCurso);
        // Room, site and schedule are joined with " | ".
        Assert.Equal("Sala 101 | Providencia | 09:00 - 10:30", asistencia.InfoCurso);
        Assert.Equal("Inicie la sesion para registrar asistencia", asistencia.MensajeEstado);
        Assert.Equal(new[] { "Maria Garcia Lopez", "Carlos Rodriguez Soto" },
            asistencia.Alumnos.Select(a => a.NombreCompleto));
        // Before a session starts, every student counts as absent, so the counters read 0 present,
        // 0 late and 2 absent.
        Assert.All(asistencia.Alumnos, a => Assert.Equal("Ausente", a.TipoAsistenciaTexto));
        Assert.Equal((0, 0, 2), (asistencia.Presentes, asistencia.Tardanzas, asistencia.Ausentes));
    }

    [Fact]
    public async Task Sesion_SeIniciaYFinalizaHoy()
    {
        var asistencia = AbrirCurso(await IniciarConSesionAsync());

        // Starting a session writes one teacher attendance row for today with state "Activa".
        // Finishing it updates that same row rather than adding another, as the second Single
        // shows.
        await asistencia.IniciarSesionCommand.ExecuteAsync(null);
        Assert.True(asistencia.EnSesion);
        using (var db = new AppDbContext())
        {
            var sesion = Assert.Single(db.AsistenciasProfesor);
            Assert.Equal(("Activa", DateTime.Today, Rut), (sesion.Estado, sesion.FechaAsistencia, sesion.RutPasaporte));
            Assert.NotEmpty(sesion.HoraInicio);
        }

        await asistencia.FinalizarSesionCommand.ExecuteAsync(null);
        Assert.False(asistencia.EnSesion);
        using (var db = new AppDbContext())
        {
            var sesion = Assert.Single(db.AsistenciasProfesor);
            Assert.Equal("Finalizada", sesion.Estado);
            Assert.NotEmpty(sesion.HoraFin);
        }
    }

    [Fact]
    public async Task MarcarAlumno_EnSesion_GuardaPresenteYActualizaContadores()
    {
        var asistencia = AbrirCurso(await IniciarConSesionAsync());
        await asistencia.IniciarSesionCommand.ExecuteAsync(null);

        // The first mark moves a student from absent to present: the counters go from (0,0,2) to
        // (1,0,1), and one student attendance row is stored for today under contract detail 1.
        await asistencia.MarcarAlumnoCommand.ExecuteAsync(asistencia.Alumnos[0]);

        Assert.Equal("Presente", asistencia.Alumnos[0].TipoAsistenciaTexto);
        Assert.Equal((1, 0, 1), (asistencia.Presentes, asistencia.Tardanzas, asistencia.Ausentes));
        using var db = new AppDbContext();
        var guardada = Assert.Single(db.AsistenciasAlumno);
        Assert.Equal((1, DateTime.Today, 1), (guardada.IdDetalleContrato, guardada.FechaAsistencia, guardada.IdTipoAsistencia));
    }

    [Fact]
    public async Task Volver_DesdeAsistenciaYPerfil_VuelveAlPanel()
    {
        var main = await IniciarConSesionAsync();

        // Each VolverCommand has to return to the dashboard, because AbrirCurso and AbrirPerfil
        // both require it as the current view.
        AbrirCurso(main).VolverCommand.Execute(null);
        Assert.IsType<DashboardViewModel>(main.CurrentView);

        AbrirPerfil(main).VolverCommand.Execute(null);
        Assert.IsType<DashboardViewModel>(main.CurrentView);
    }

    [Fact]
    public async Task Perfil_MuestraLosDatosDelProfesor()
    {
        var perfil = AbrirPerfil(await IniciarConSesionAsync());

        Assert.Equal((Rut, "Juan Perez Gonzalez", "juan.perez@instituto.example", "+56912345678", "Calle Ejemplo 1234, Ciudad"),
            (perfil.Rut, perfil.NombreCompleto, perfil.Email, perfil.Fono, perfil.Direccion));
    }

    [Fact]
    public async Task Perfil_GuardaElEmailYRechazaUnoSinArroba()
    {
        var perfil = AbrirPerfil(await IniciarConSesionAsync());

        // A valid address is saved and reported as success.
        perfil.Email = "juan@nuevo.example";
        await perfil.GuardarEmailCommand.ExecuteAsync(null);
        Assert.True(perfil.TieneExito);
        using (var db = new AppDbContext())
            Assert.Equal("juan@nuevo.example", db.Profesores.Single().Email);

        // An address without "@" is refused and the earlier email stays in the database, so this
        // error path writes nothing.
        perfil.Email = "sin-arroba";
        await perfil.GuardarEmailCommand.ExecuteAsync(null);
        Assert.Equal((false, true, "Ingrese un email válido"), (perfil.TieneExito, perfil.TieneError, perfil.MensajeError));
        using (var db = new AppDbContext())
            Assert.Equal("juan@nuevo.example", db.Profesores.Single().Email);
    }

    [Fact]
    public async Task Perfil_CambiaLaClaveYLaNuevaIngresa()
    {
        var main = await IniciarConSesionAsync();
        var perfil = AbrirPerfil(main);
        // The change-password panel is opened first; a successful change closes it again, as
        // MostrarCambioClave being false shows.
        perfil.ToggleCambioClaveCommand.Execute(null);

        (perfil.ClaveActual, perfil.NuevaClave, perfil.ConfirmarClave) = (Clave, "nueva123", "nueva123");
        await perfil.CambiarClaveCommand.ExecuteAsync(null);

        Assert.Equal((true, "Contraseña cambiada exitosamente", false), (perfil.TieneExito, perfil.MensajeExito, perfil.MostrarCambioClave));
        perfil.VolverCommand.Execute(null);
        // Logging out and back in with the new password proves that it replaced the old one in the
        // database.
        Assert.IsType<DashboardViewModel>(main.CurrentView).CerrarSesionCommand.Execute(null);
        await IngresarAsync(main, Rut, "nueva123");
        Assert.IsType<DashboardViewModel>(main.CurrentView);
    }

    [Fact]
    public async Task CerrarSesion_VuelveAlLoginSinUsuario()
    {
        var main = await IniciarConSesionAsync();

        Assert.IsType<DashboardViewModel>(main.CurrentView).CerrarSesionCommand.Execute(null);

        Assert.IsType<LoginViewModel>(main.CurrentView);
        // Logging out clears UsuarioActual to an empty string, not to null.
        Assert.Equal("", main.UsuarioActual);
    }
}
