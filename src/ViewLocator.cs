/*
 * Lets Avalonia data templates turn a view model into a view, found by swapping the type name and
 * created by reflection.
 */
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Asistencia;

/// <summary>
/// Shows a view model through its view: Asistencia.ViewModels.XViewModel maps to Asistencia.Views.XView.
/// </summary>
public class ViewLocator : IDataTemplate
{
    public Control? Build(object? param)
    {
        if (param is null) return null;

        // Replace changes every "ViewModel" in the full name, the namespace included, so
        // Asistencia.ViewModels.PerfilViewModel becomes Asistencia.Views.PerfilView.
        var name = param.GetType().FullName!.Replace("ViewModel", "View", StringComparison.Ordinal);
        var type = Type.GetType(name);

        if (type != null)
            return (Control)Activator.CreateInstance(type)!;

        return new TextBlock { Text = "No encontrado: " + name };
    }

    public bool Match(object? data) => data is ObservableObject;
}
