using Asistencia.Data;
using Asistencia.Data.Repositories;
using Asistencia.Services;
using Asistencia.ViewModels;
using Microsoft.Data.Sqlite;

// Every test points XDG_DATA_HOME at its own folder, so none may run beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Asistencia.Tests;

/// <summary>
/// Gives each test a fresh database in a temporary folder, which AppDbContext finds through XDG_DATA_HOME.
/// </summary>
public abstract class BaseDeDatosTemporal : IDisposable
{
    protected const string Rut = "12345678-9";
    protected const string Clave = "secreta1";

    protected readonly string Carpeta = Path.Combine(Path.GetTempPath(), "asistencia-" + Guid.NewGuid().ToString("N"));

    protected BaseDeDatosTemporal()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Carpeta);
    }

    public void Dispose()
    {
        SqliteConnection.ClearAllPools();
        Directory.Delete(Carpeta, true);
    }

    /// <summary>Starts the program as App does and logs the seeded teacher in; the view is the dashboard.</summary>
    protected static async Task<MainWindowViewModel> IniciarConSesionAsync()
    {
        var main = App.CrearMainWindowViewModel();
        using (var db = new AppDbContext())
            await new AuthService(new ProfesorRepository(db)).CrearClaveAsync(Rut, Clave, Clave);
        await IngresarAsync(main, Rut, Clave);
        return main;
    }

    protected static async Task<LoginViewModel> IngresarAsync(MainWindowViewModel main, string rut, string clave)
    {
        var login = Assert.IsType<LoginViewModel>(main.CurrentView);
        login.Rut = rut;
        login.Password = clave;
        await login.LoginCommand.ExecuteAsync(null);
        return login;
    }

    protected static AsistenciaViewModel AbrirCurso(MainWindowViewModel main)
    {
        var dashboard = Assert.IsType<DashboardViewModel>(main.CurrentView);
        dashboard.AbrirAsistenciaCommand.Execute(dashboard.Cursos[0]);
        return Assert.IsType<AsistenciaViewModel>(main.CurrentView);
    }

    protected static PerfilViewModel AbrirPerfil(MainWindowViewModel main)
    {
        Assert.IsType<DashboardViewModel>(main.CurrentView).AbrirPerfilCommand.Execute(null);
        return Assert.IsType<PerfilViewModel>(main.CurrentView);
    }
}
