/*
 * Builds the main window and its view model once Avalonia has finished starting.
 * CrearMainWindowViewModel wires the services to repositories over one AppDbContext, and the tests
 * call it to start the program the same way.
 */
using Asistencia.Data;
using Asistencia.Data.Repositories;
using Asistencia.Services;
using Asistencia.ViewModels;
using Asistencia.Views;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;

namespace Asistencia;

public partial class App : Application
{
    public override void Initialize()
    {
        AvaloniaXamlLoader.Load(this);
    }

    public override void OnFrameworkInitializationCompleted()
    {
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            desktop.MainWindow = new MainWindow { DataContext = CrearMainWindowViewModel() };
        }

        base.OnFrameworkInitializationCompleted();
    }

    /// <summary>
    /// Joins the program: one database context, created with its seed data, shared by every repository.
    /// </summary>
    public static MainWindowViewModel CrearMainWindowViewModel()
    {
        var context = new AppDbContext();
        // EnsureCreated has to run before any repository is used, so that the first query finds
        // the tables and seed rows. On a database that already exists it leaves the data as it is.
        context.Database.EnsureCreated();

        var authService = new AuthService(new ProfesorRepository(context));
        var asistenciaService = new AsistenciaService(
            new CursoRepository(context), new AsistenciaRepository(context));
        return new MainWindowViewModel(authService, asistenciaService);
    }
}
