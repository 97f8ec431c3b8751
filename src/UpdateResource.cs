using System.Runtime.CompilerServices;

namespace PELDEBEX.Library.CommonLibrary
{
 public class UpdateResource
 {
  readonly object _Target;
  [MethodImpl(MethodImplOptions.NoInlining)]
  public UpdateResource(string shortcutPath)
  {
   _Target = shortcutPath;
  }
  /// <summary>
  /// Update the icon for the shortcut (from resource)
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public void setIcon(string iconPath)
  {
   ShellShortcut link = default(ShellShortcut);

   link = new ShellShortcut((string)(_Target));
   link.IconPath = iconPath;
   link.Save();
  }
 }
}
