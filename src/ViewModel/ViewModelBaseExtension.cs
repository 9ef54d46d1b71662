/*
 * Attaches a display name to any view model through a weak table, so the name never keeps the view
 * model alive.
 */
using System.Runtime.CompilerServices;
using GalaSoft.MvvmLight;

namespace FillBlank.ViewModel
{
  public static class ViewModelBaseExtension
  {
    public static ConditionalWeakTable<ViewModelBase, string> _Name = new ConditionalWeakTable<ViewModelBase, string>();

    public static void SetName(this ViewModelBase vmb, string str)
    {
      // Add throws on an existing key, so renaming drops the old entry first.
      _Name.Remove(vmb);
      _Name.Add(vmb, str);
    }

    public static string DisplayName(this ViewModelBase vmb)
    {
      _Name.TryGetValue(vmb, out string name);
      return name;
    }
  }
}
