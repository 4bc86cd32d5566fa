/*
 * Checks the rejection paths and the attendance rules through the same view models. Each rejection
 * case feeds bad input to a command and expects the service's message, with the view left where it
 * was. The attendance tests check that marks need an active session, cycle through three states,
 * and are kept when the course is closed and reopened.
 */
using Asistencia.ViewModels;

namespace Asistencia.Tests;

/// <summary>The rules that the login and the attendance screen rest on.</summary>
public class ReglasTests : BaseDeDatosTemporal
{
    [Fact]
    public async Task Login_Rechazado_MuestraElMensajeDelServicio()
    {
        var main = await IniciarConSesionAsync();
        Assert.IsType<DashboardViewModel>(main.CurrentView).CerrarSesionCommand.Execute(null);

        // Each case reuses the login view that the previous failure left in place, as Assert.Same
        // checks. A password of a single space counts as missing, just like empty fields.
        foreach (var (rut, clave, mensaje) in new[]
                 {
                     ("", "", "Ingrese usuario y contraseña"),
                     (Rut, " ", "Ingrese usuario y contraseña"),
                     ("11111111-1", Clave, "Usuario no encontrado"),
                     (Rut, "otraclave", "Contraseña incorrecta")
                 })
        {
            var login = await IngresarAsync(main, rut, clave);
            Assert.True(login.HasError);
            Assert.Equal(mensaje, login.ErrorMessage);
            Assert.Same(login, main.CurrentView);
        }
    }

    [Fact]
    public async Task PrimeraClave_Rechazada_MuestraElMensajeDelServicio()
    {
        var main = App.CrearMainWindowViewModel();
        // Logging in with any password while none is set puts the view into create-password mode,
        // which the loop below then uses.
        var login = await IngresarAsync(main, Rut, "corta");

        // The checks come in order: blank first, then length under 6 ("corta" has 5 characters),
        // then a mismatch between the two fields.
        foreach (var (clave, confirmar, mensaje) in new[]
                 {
                     (" ", " ", "Ingrese una contraseña"),
                     ("corta", "corta", "La contraseña debe tener al menos 6 caracteres"),
                     (Clave, "secreta2", "Las contraseñas no coinciden")
                 })
        {
            login.Password = clave;
            login.ConfirmarClave = confirmar;
            await login.CrearClaveCommand.ExecuteAsync(null);
            Assert.True(login.HasError);
            Assert.Equal(mensaje, login.ErrorMessage);
            Assert.Same(login, main.CurrentView);
        }
    }

    [Fact]
    public async Task CambiarClave_Rechazada_MuestraElMensajeDelServicio()
    {
        var perfil = AbrirPerfil(await IniciarConSesionAsync());
        perfil.ToggleCambioClaveCommand.Execute(null);

        // The panel stays open after each refusal, as MostrarCambioClave being true shows. The
        // wrong-current-password case uses valid new values, so only that check can fail.
        foreach (var (actual, nueva, confirmar, mensaje) in new[]
                 {
                     ("", "nueva123", "nueva123", "Ingrese la contraseña actual"),
                     (Clave, "corta", "corta", "La nueva contraseña debe tener al menos 6 caracteres"),
                     (Clave, "nueva123", "nueva124", "Las contraseñas no coinciden"),
                     ("otraclave", "nueva123", "nueva123", "La contraseña actual es incorrecta")
                 })
        {
            (perfil.ClaveActual, perfil.NuevaClave, perfil.ConfirmarClave) = (actual, nueva, confirmar);
            await perfil.CambiarClaveCommand.ExecuteAsync(null);
            Assert.Equal((true, mensaje, true), (perfil.TieneError, perfil.MensajeError, perfil.MostrarCambioClave));
        }
    }

    [Fact]
    public async Task Marcar_FueraDeSesion_SeIgnora()
    {
        var asistencia = AbrirCurso(await IniciarConSesionAsync());

        // With no session started, the mark is dropped: the student stays absent and the counter
        // still shows 2.
        await asistencia.MarcarAlumnoCommand.ExecuteAsync(asistencia.Alumnos[0]);

        Assert.Equal("Ausente", asistencia.Alumnos[0].TipoAsistenciaTexto);
        Assert.Equal(2, asistencia.Ausentes);
    }

    [Fact]
    public async Task Marcar_CiclaAusentePresenteTardanzaAusente()
    {
        var asistencia = AbrirCurso(await IniciarConSesionAsync());
        await asistencia.IniciarSesionCommand.ExecuteAsync(null);
        var alumno = asistencia.Alumnos[0];

        // Each mark advances one step, Ausente to Presente to Tardanza and back to Ausente, and
        // the counters move with it; the colors are the hex values the view shows.
        foreach (var (texto, color, contadores) in new[]
                 {
                     ("Presente", "#28A745", (1, 0, 1)),
                     ("Tardanza", "#FFC107", (0, 1, 1)),
                     ("Ausente", "#DC3545", (0, 0, 2))
                 })
        {
            await asistencia.MarcarAlumnoCommand.ExecuteAsync(alumno);
            Assert.Equal((texto, color), (alumno.TipoAsistenciaTexto, alumno.TipoAsistenciaColor));
            Assert.Equal(contadores, (asistencia.Presentes, asistencia.Tardanzas, asistencia.Ausentes));
        }
    }

    [Fact]
    public async Task ReabrirCurso_MuestraLosEstadosGuardadosHoyYLaSesionActiva()
    {
        var main = await IniciarConSesionAsync();
        var asistencia = AbrirCurso(main);
        await asistencia.IniciarSesionCommand.ExecuteAsync(null);
        // Two marks take the second student to Tardanza. Reopening builds a new view model that
        // reads today's saved marks and the still-active session from the database.
        await asistencia.MarcarAlumnoCommand.ExecuteAsync(asistencia.Alumnos[1]);
        await asistencia.MarcarAlumnoCommand.ExecuteAsync(asistencia.Alumnos[1]);
        asistencia.VolverCommand.Execute(null);

        var reabierta = AbrirCurso(main);

        Assert.True(reabierta.EnSesion);
        Assert.Equal("Sesion en curso - Puede registrar asistencia", reabierta.MensajeEstado);
        // The first student was never marked, so it shows Ausente.
        Assert.Equal(new[] { "Ausente", "Tardanza" }, reabierta.Alumnos.Select(a => a.TipoAsistenciaTexto));
        Assert.Equal((0, 1, 1), (reabierta.Presentes, reabierta.Tardanzas, reabierta.Ausentes));
    }
}
