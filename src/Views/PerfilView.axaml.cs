using Avalonia.Controls;

namespace Asistencia.Views;

public partial class PerfilView : UserControl
{
    public PerfilView()
    {
        // Loads the markup in PerfilView.axaml, which binds to PerfilViewModel.
        InitializeComponent();
    }
}
