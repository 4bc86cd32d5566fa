using CommunityToolkit.Mvvm.ComponentModel;
using ObservableObject = CommunityToolkit.Mvvm.ComponentModel.ObservableObject;

namespace Asistencia.ViewModels;

/// <summary>
/// Shares only ObservableObject behaviour; the view models here derive from ObservableObject
/// directly.
/// </summary>
public abstract class ViewModelBase : ObservableObject;
