/*
 * Avalonia user control whose constructor only loads its markup.
 */
using Avalonia.Controls;

namespace Asistencia.Views;

public partial class AsistenciaView : UserControl
{
    public AsistenciaView()
    {
        // Builds the controls declared in the paired AXAML file.
        InitializeComponent();
    }
}
