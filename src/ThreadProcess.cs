/*
 * Starts, waits on and ends operating-system processes. launchShell hands a shell-started process
 * to the caller, who may later pass it to killProcess to be closed and disposed. RunProcess runs a
 * hidden program with redirected output, optionally bounded by a timeout, and StopApplication
 * kills the current process.
 */
using System;
using System.Runtime.CompilerServices;

namespace PELDEBEX.Library.CommonLibrary
{
 public static class ThreadProcess
 {
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static System.Diagnostics.Process launchShell(string path)
  {
   System.Diagnostics.Process process = null;

   System.Diagnostics.Process Shell = new System.Diagnostics.Process();

   System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo(path);
   psi.UseShellExecute = true;
   Shell.StartInfo = psi;
   // Start returns false when no new process was started, so the caller gets null and the unused
   // object is disposed here.
   if (Shell.Start()) {
    process = Shell;
   } else {
    Shell.Dispose();
   }
   return process;

  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public static void killProcess(System.Diagnostics.Process[] processes)
  {
   foreach (System.Diagnostics.Process process in processes) {
    try {
     // Processes with a main window get 30 seconds to close before a forced kill, and those
     // without one are killed at once. A kill not finished within 10 seconds throws. The finally
     // block still disposes the current process, but the loop stops there.
     if (!process.HasExited) {
      if (process.MainWindowHandle == IntPtr.Zero) {
       process.Kill();
       if (!process.WaitForExit(10000)) {
        throw new ApplicationException("");
       }
      } else {
       process.CloseMainWindow();
       if (!process.WaitForExit(30000)) {
        process.Kill();
        if (!process.WaitForExit(10000)) {
         throw new ApplicationException("");
        }
       }
      }
     }
    } finally {
     process.Close();
     process.Dispose();
    }
   }

  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public static void RunProcess(string path, string filename, string parameter)
  {
   RunProcess(path, filename, parameter, 0);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public static void RunProcess(string path, string filename, string parameter, int milliseconds)
  {
   System.Diagnostics.Process process = new System.Diagnostics.Process();
   process.StartInfo.FileName = filename;
   process.StartInfo.WorkingDirectory = path;
   process.StartInfo.UseShellExecute = false;
   process.StartInfo.RedirectStandardOutput = true;
   process.StartInfo.RedirectStandardError = true;
   process.StartInfo.CreateNoWindow = true;
   if (!string.IsNullOrEmpty(parameter)) {
    process.StartInfo.Arguments = parameter;
   }
   process.Start();
   // Drain the redirected pipes, so a child that writes more than a pipe holds does not block.
   process.BeginOutputReadLine();
   process.BeginErrorReadLine();
   // Zero or a negative value waits without limit. After a timeout the child may keep running,
   // because disposing the object does not stop it.
   if (milliseconds <= 0) {
    process.WaitForExit();
   } else {
    process.WaitForExit(milliseconds);
   }
   process.Dispose();

  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public static void StopApplication()
  {
   System.Diagnostics.Process.GetCurrentProcess().Kill();
  }
 }
}
