/*
 * Tests of the archive side: FileZipper builds a single archive or several numbered parts, and the
 * target remover deals with an archive it cannot delete. Input files hold seeded random bytes,
 * which barely compress, so archive sizes follow the input sizes. Results are opened with ZipFile
 * to check entry names, the fin.txt text and the supportpackageinfo.xml of each part. Each test
 * instance uses its own temporary folder, deleted on Dispose.
 */
using System.IO.Compression;
using System.Text;
using System.Xml.Linq;
using AttachmentZipper;
using AttachmentZipper.Engine.TargetDirectoryPreparations;
using AttachmentZipper.Exceptions;
using Microsoft.Extensions.Logging.Abstractions;
using SupportToolSystemWrapper;
using SupportToolSystemWrapper.Interfaces;

namespace AttachmentTests;

public sealed class ZipperTests : IDisposable
{
    private readonly string _root = Directory.CreateTempSubdirectory("zipper").FullName;

    public void Dispose() => Directory.Delete(_root, true);

    /// <summary>
    /// The Random is seeded with the size, so equal sizes give equal content on every run; the
    /// random bytes keep compression from shrinking the files enough to dodge the segment limit.
    /// </summary>
    private IFileInfo Write(string name, int size)
    {
        string path = Path.Combine(_root, "in", name);
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        var bytes = new byte[size];
        new Random(size).NextBytes(bytes);
        File.WriteAllBytes(path, bytes);
        return new FileInfoFactoryWrap().Create(path);
    }

    [Fact]
    public void SingleArchiveHoldsFilesAndOptionalData()
    {
        var files = new[] { Write("a.log", 100), Write("b.log", 200) };
        string deviceInfo = Write("device.json", 10).FullName;
        string target = Path.Combine(_root, "out", "sp.zip");

        // The asserted entries show what the extra arguments become: the arguments text goes into
        // args.txt, the FIN into fin.txt, the readme text into readme.txt, and the device info
        // file is added under its own name.
        new FileZipper(NullLoggerFactory.Instance).CreateSingleZip(files, target, "--package=DIAGNOSIS", "FIN1", "read me", deviceInfo);

        using var archive = ZipFile.OpenRead(target);
        var names = archive.Entries.Select(e => e.Name).Order();
        Assert.Equal(["a.log", "args.txt", "b.log", "device.json", "fin.txt", "readme.txt"], names);
        using var fin = new StreamReader(archive.Entries.Single(e => e.Name == "fin.txt").Open(), Encoding.UTF8);
        Assert.Equal("FIN1", fin.ReadToEnd());
    }

    [Fact]
    public void SplitArchivesStayUnderSegmentSizeAndAreNumbered()
    {
        // Five nearly incompressible 6000-byte files cannot all fit under a 20000-byte segment, so
        // the zipper must split them; the test expects exactly three parts.
        var files = Enumerable.Range(1, 5).Select(i => Write($"f{i}.bin", 6000)).ToList();
        string target = Path.Combine(_root, "out", "sp.zip");

        var parts = new FileZipper(NullLoggerFactory.Instance).CreateZip(files, target, 20000, "DIAGNOSIS", fin: "FIN1").ToList();

        Assert.Equal(3, parts.Count);
        var entries = new List<string>();
        for (int i = 0; i < parts.Count; i++)
        {
            Assert.True(parts[i].Length <= 20000);
            using var archive = ZipFile.OpenRead(parts[i].FullName);
            entries.AddRange(archive.Entries.Select(e => e.Name));
            // Every part carries its own supportpackageinfo.xml, with a 1-based current number,
            // the total count and the package type.
            using var info = archive.GetEntry("supportpackageinfo.xml")!.Open();
            var xml = XElement.Load(info);
            Assert.Equal((i + 1).ToString(), xml.Element("currentzipnumber")!.Value);
            Assert.Equal("3", xml.Element("totalzipnumber")!.Value);
            Assert.Equal("DIAGNOSIS", xml.Element("supportpackagetype")!.Value);
        }
        // Apart from the info files, each input file and one fin.txt appear exactly once across
        // all parts, so nothing is lost or duplicated by the split.
        Assert.Equal(files.Select(f => f.Name).Append("fin.txt").Order(), entries.Where(e => e != "supportpackageinfo.xml").Order());
    }

    /// <summary>
    /// Only Delete is replaced, and through the IFile interface, so the remover, which calls it
    /// through IFile, sees an IOException while every other file call stays real.
    /// </summary>
    private sealed class UndeletableFile : FileWrap, IFile
    {
        void IFile.Delete(string path) => throw new IOException("in use");
    }

    [Fact]
    public void ArchiveThatCannotBeRemovedStopsTheRun()
    {
        string target = Write("old.zip", 1).FullName;
        var remover = new TargetSingleZipFileRemover(new UndeletableFile(), NullLoggerFactory.Instance);

        var ex = Assert.Throws<TargetArchiveCannotBeRemovedException>(() => remover.Remove(target));

        // The assertion fixes the current shape: the thrown exception wraps another of the same
        // type.
        Assert.IsType<TargetArchiveCannotBeRemovedException>(ex.InnerException);
    }
}
