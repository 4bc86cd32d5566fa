#pragma warning disable 1591

namespace Asistencia.Views {
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.ComponentModel.DataAnnotations;
    using System.Xml.Serialization;
    using Avalonia;
    using Avalonia.Controls;
    using Avalonia.Controls.Templates;
    using Avalonia.Media;
    using Avalonia.Media.Imaging;
    using Avalonia.Platform;
    using Avalonia.Threading;
    using System.Runtime.Versioning;
    using Avalonia.Markup.Xaml;
    using Avalonia.Styling;
    using Avalonia.Animation;
    using Avalonia.Animation.Animators;
    using Avalonia.Controls.Shapes;
    using Avalonia.Layout;
    using Avalonia.Markup.Xaml.MarkupExtensions;
    using Avalonia.Markup.Xaml.Styling;
    using Asistencia.ViewModels;
    
    /// <summary>
    /// Code-behind for the main window. All layout, size limits and the binding of the content area
    /// to CurrentView live in the paired XAML, so this class only loads it.
    /// </summary>
    public class MainWindow : Window {
        
        public MainWindow() {
            // Without loading the XAML the window would open empty, with no title, size or bound
            // content.
            this.InitializeComponent(true);
        }
        
        /// <summary>
        /// Loading is optional so a caller can build the window without parsing its XAML; the
        /// constructor always loads it.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "12.1.1.0")]
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public void InitializeComponent(bool loadXaml = true) {
            if (loadXaml) {
                global::Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
