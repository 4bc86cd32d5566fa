/*
 * Abstract base view model that adds no members to ObservableObject.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Asistencia.ViewModels;

public abstract class ViewModelBase : ObservableObject;
