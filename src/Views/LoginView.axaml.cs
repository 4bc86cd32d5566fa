/*
 * Avalonia user control whose constructor loads the layout defined in its paired markup.
 */
using Avalonia.Controls;

namespace Asistencia.Views;

public partial class LoginView : UserControl
{
    public LoginView()
    {
        // Without this call, the control's markup-defined children are never created.
        InitializeComponent();
    }
}
