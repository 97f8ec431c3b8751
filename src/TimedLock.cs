using System;
using System.Runtime.CompilerServices;

namespace PELDEBEX.Library.CommonLibrary
{
 /// <summary>
 /// This is a class that handles how long the program should wait for a lock before timing out.
 /// This really should never be used to control software execution (waiting on a file
 /// to process) it is meant to mostly be used for debugging to determine where
 /// there are issues in the code.
 /// </summary>
 public struct TimedLock : IDisposable
 {
  [MethodImpl(MethodImplOptions.NoInlining)]
  private TimedLock(object o)
  {
   _target = o;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public void Dispose()
  {
   System.Threading.Monitor.Exit(_target);
  }

  /// <summary>
  /// Takes the lock on the given object, waiting at most 10 seconds before timing out.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static TimedLock Lock(object o)
  {
   return Lock(o, System.TimeSpan.FromSeconds(10.0));
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public static TimedLock Lock(object o, System.TimeSpan timeout)
  {
   bool lockTaken = System.Threading.Monitor.TryEnter(o, timeout);

   if (!lockTaken) {
    throw new LockTimeoutException("");
   }

   return new TimedLock(o);
  }

  readonly object _target;
 }
}
