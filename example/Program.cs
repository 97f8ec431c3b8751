/*
 * Zips the files named after the archive path on a background request of an AsyncRequestCache,
 * polling the request's progress every 50 ms to print a line for each new report, then prints the
 * per-file listing that the request returned. The action reports one InProgress step per file and
 * checks the token before each file, so a cancel stops between files. Main returns 2 for too few
 * arguments, 1 when the request ends in any status but Done, and 0 after EndRun gives the listing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using PELDEBEX.Library.CommonLibrary;

namespace Example
{
    /// <summary>
    /// Archives the files named on the command line into a zip file, as a background request of an
    /// AsyncRequestCache that reports progress per file.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Example.exe ARCHIVE.zip FILE...");
                return 2;
            }

            IAsyncRequestCache cache = new AsyncRequestCache();
            // archive receives args[0] and files receives the remaining arguments, so running with
            // out.zip a.txt b.txt gives two reports, 1/2 and then 2/2.
            Guid id = cache.BeginRun<string, string[], string>((archive, files, progress, token) =>
            {
                var entries = new List<ZipEntry>();
                foreach (string file in files)
                {
                    token.ThrowIfCancellationRequested();
                    entries.Add(new ZipEntry(file, Path.GetFileName(file)));
                    progress.Report(new AsyncRequestProgress(AsyncRequestStatus.InProgress, entries.Count, files.Length, file));
                }
                new ZipLib().ArchiveFiles(archive, entries);
                // The listing reads each file's length from disk after archiving and gives one
                // indented line per entry.
                return string.Join(Environment.NewLine, entries.Select(e => $"  {e.ZipPath} ({new FileInfo(e.FilePath).Length} bytes)"));
            }, args[0], args.Skip(1).ToArray());

            AsyncRequestProgress shown = null;
            AsyncRequestProgress current;
            while ((current = cache.GetProgress(id)).Status == AsyncRequestStatus.InProgress)
            {
                // The last printed progress is kept so that an unchanged report is not printed
                // again on every poll; a report with Total 0 carries no count yet and is skipped.
                if (current != shown && current.Total > 0)
                    Console.WriteLine($"[{current.Current}/{current.Total}] {current.Message}");
                shown = current;
                Thread.Sleep(50);
            }

            // The loop leaves on the first status other than InProgress, so anything but Done,
            // such as Error or Cancelled, prints its message and exits with 1.
            if (current.Status != AsyncRequestStatus.Done)
            {
                Console.Error.WriteLine($"{current.Status}: {current.Message}");
                return 1;
            }
            Console.WriteLine($"{args[0]}:");
            Console.WriteLine(cache.EndRun<string>(id));
            return 0;
        }
    }
}
