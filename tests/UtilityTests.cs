/*
 * Integration tests that touch the disk and start processes. Each instance creates a random
 * temporary directory in its constructor and deletes it recursively in Dispose, and WriteFile
 * places test files there. The tests cover binary and JSON serialization round trips, zip
 * archiving, file operations that swallow failures, header names and process helpers. The process
 * test invokes /bin/sh, chmod and sleep, so it needs a Unix-like host.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using PELDEBEX.Library.CommonLibrary;
using Xunit;

namespace PELDEBEX.Library.CommonLibrary.Tests
{
    public class UtilityTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public UtilityTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string WriteFile(string name, string text)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void Converter_RoundTripsObjectsThroughBytesAndFiles()
        {
            var value = new List<string> { "alpha", "beta" };
            // Serializing to bytes and back yields an equal list.
            Assert.Equal(value, Converter.FromBytes<List<string>>(Converter.ToBytes(value)));

            string file = Path.Combine(dir, "value.bin");
            Converter.ToFile(value, file);
            Assert.Equal(value, Converter.FromFile<List<string>>(file));
            // The untyped FromFile returns an object that the caller must cast.
            Assert.Equal(value, (List<string>)Converter.FromFile(file));

            string copy = Path.Combine(dir, "copy.bin");
            // Raw bytes copied into a new file still deserialize, so the file holds nothing beyond
            // the serialized bytes.
            Converter.SaveBytesToFile(File.ReadAllBytes(file), copy);
            Assert.Equal(value, Converter.FromFile<List<string>>(copy));
        }

        public class JsonSample
        {
            public string UserName { get; set; }
            public DateTime When { get; set; }
        }

        [Fact]
        public void JsonUtils_RoundTripsWithCamelCaseNamesAndUtcDates()
        {
            var sample = new JsonSample { UserName = "ann", When = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc) };

            string json = sample.ToJson();
            // Property names come out camelCased, and a UTC time is written with a trailing Z and
            // no fractional seconds.
            Assert.Equal("{\"userName\":\"ann\",\"when\":\"2026-01-02T03:04:05Z\"}", json);
            var back = json.FromJson<JsonSample>();
            Assert.Equal("ann", back.UserName);
            Assert.Equal(sample.When, back.When);
            // Parsing keeps the Kind as Utc, so the value round-trips exactly.
            Assert.Equal(DateTimeKind.Utc, back.When.Kind);

            // Null JSON gives the type's default: null for a class and 0 for int.
            Assert.Null(((string)null).FromJson<JsonSample>());
            Assert.Equal(0, ((string)null).FromJson<int>());

            string file = Path.Combine(dir, "sample.json");
            JsonUtils.ToJsonFile(sample, file);
            // The file holds exactly the same text that ToJson returns.
            Assert.Equal(json, File.ReadAllText(file));
            Assert.Equal(sample.When, JsonUtils.FromJsonFile<JsonSample>(file).When);
        }

        [Fact]
        public void ZipLib_ArchivesUnderZipPathsAndExtracts()
        {
            // Each ZipEntry pairs a source file with its path inside the archive; "docs/a.txt"
            // must recreate the docs folder on extraction.
            var entries = new List<ZipEntry>
            {
                new ZipEntry(WriteFile("a.txt", "alpha"), "docs/a.txt"),
                new ZipEntry(WriteFile("b.txt", "beta"), "b.txt")
            };
            string archive = Path.Combine(dir, "files.zip");
            var zip = new ZipLib();

            zip.ArchiveFiles(archive, entries);
            string target = Path.Combine(dir, "out");
            zip.ExtractToDirectory(archive, target);

            Assert.Equal("alpha", File.ReadAllText(Path.Combine(target, "docs", "a.txt")));
            Assert.Equal("beta", File.ReadAllText(Path.Combine(target, "b.txt")));
            // Archiving to a path that already exists throws IOException instead of overwriting
            // the archive.
            Assert.Throws<IOException>(() => zip.ArchiveFiles(archive, entries));
        }

        [Fact]
        public void FileIOSystem_MovesDeletesAndLists_AndLogsFailures()
        {
            var io = new FileIOSystem();
            string a = WriteFile("a.txt", "a");
            string b = Path.Combine(dir, "b.txt");

            Assert.True(io.Exists(a));
            io.SafeMove(a, b);
            Assert.False(io.Exists(a));
            Assert.True(io.Exists(b));

            // The source has already moved away, so this move must neither throw nor create c.txt.
            io.SafeMove(a, Path.Combine(dir, "c.txt"));
            Assert.False(io.Exists(Path.Combine(dir, "c.txt")));
            // Deleting under a directory that does not exist must not throw.
            io.SafeDelete(Path.Combine(dir, "missing", "d.txt"));

            WriteFile("e.log", "e");
            // b.txt and e.log give 2 files, and the *.log pattern keeps only e.log.
            Assert.Equal(2, io.GetFiles(dir).Length);
            Assert.Equal(new[] { Path.Combine(dir, "e.log") }, io.GetFiles(dir, "*.log"));

            io.SafeDelete(b);
            Assert.False(io.Exists(b));
        }

        [Fact]
        public void InternalEmailHeaderType_GivesCustomAndStandardHeaderNames()
        {
            // A custom enum value maps to its X- header name, and a standard one maps to the usual
            // header spelling.
            Assert.Equal("X-InfoFlo-UserId", InternalEmailHeaderType.GetHeaderName(EmailHeaderType.InfoFloUserId));
            Assert.Equal("In-Reply-To", InternalEmailHeaderType.GetHeaderName(EmailHeaderType.InReplyTo));
        }

        [Fact]
        public void ThreadProcess_RunsLaunchesAndKillsProcesses()
        {
            ThreadProcess.RunProcess(dir, "/bin/sh", "-c \"pwd > where.txt\"");
            // The process runs in dir, so pwd prints dir's full path; DirectoryInfo normalizes the
            // expected value.
            Assert.Equal(new DirectoryInfo(dir).FullName, File.ReadAllText(Path.Combine(dir, "where.txt")).Trim());
            // More output than a pipe holds: RunProcess must drain what it redirects, or the child blocks.
            var run = new Thread(() => ThreadProcess.RunProcess(dir, "/bin/sh", "-c \"head -c 1000000 /dev/zero; head -c 1000000 /dev/zero >&2\"")) { IsBackground = true };
            // The thread is a background thread so that a stuck child cannot keep the test host
            // alive; the join fails the test after 10 seconds.
            run.Start();
            Assert.True(run.Join(TimeSpan.FromSeconds(10)));

            string script = WriteFile("script.sh", "#!/bin/sh\necho started > \"$(dirname \"$0\")/started.txt\"\n");
            // The script must be executable because launchShell runs it directly; it writes
            // started.txt next to itself.
            Process.Start("chmod", "+x " + script).WaitForExit();
            Process launched = ThreadProcess.launchShell(script);
            Assert.NotNull(launched);
            launched.WaitForExit();
            Assert.Equal("started", File.ReadAllText(Path.Combine(dir, "started.txt")).Trim());

            Process sleeper = Process.Start("sleep", "60");
            int id = sleeper.Id;
            ThreadProcess.killProcess(new[] { sleeper });
            // The check runs right after killProcess returns, so by then the process must be gone
            // and GetProcessById must fail.
            Assert.Throws<ArgumentException>(() => Process.GetProcessById(id));
        }
    }
}
