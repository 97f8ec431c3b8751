/*
 * Implements IThread by forwarding each call unchanged to the matching static
 * System.Threading.Thread method, which acts on the calling thread.
 */
using System.Runtime.CompilerServices;

namespace PELDEBEX.Library.CommonLibrary
{
 public class ThreadProxy : IThread
 {
  [MethodImpl(MethodImplOptions.NoInlining)]
  public ThreadProxy()
  {
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public void Sleep(int millisecondsTimeout)
  {
   System.Threading.Thread.Sleep(millisecondsTimeout);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public void Sleep(System.TimeSpan timeout)
  {
   System.Threading.Thread.Sleep(timeout);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public void ResetAbort()
  {
   System.Threading.Thread.ResetAbort();
  }
 }
}
