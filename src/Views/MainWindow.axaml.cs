/*
 * Main window whose controls and layout come from its XAML, loaded during construction.
 */
namespace Asistencia.Views {
    using Avalonia.Controls;
    using Avalonia.Markup.Xaml;
    
    public class MainWindow : Window {
        
        public MainWindow() {
            InitializeComponent(true);
        }
        
        /// <summary>
        /// Passing false skips loading, so the window has none of its XAML-declared content.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true) {
            if (loadXaml) {
                AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
