/*
 * Holds a shortcut path and sets that shortcut's icon location, opening and saving the shortcut
 * again on each setIcon call.
 */
using System.Runtime.CompilerServices;

namespace PELDEBEX.Library.CommonLibrary
{
 public class UpdateResource
 {
  readonly string _shortcutPath;
  [MethodImpl(MethodImplOptions.NoInlining)]
  public UpdateResource(string shortcutPath)
  {
   _shortcutPath = shortcutPath;
  }
  /// <summary>
  /// Update the icon for the shortcut (from resource)
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public void setIcon(string iconPath)
  {
   ShellShortcut link = new ShellShortcut(_shortcutPath);
   link.IconPath = iconPath;
   link.Save();
  }
 }
}
