/*
 * Tests that an initialized RecorderSchema creates one file under a folder named after its target
 * type and appends each recorded buffer to it. Recording before Initialize or after Dispose must
 * fail, not block. Each test works in its own GUID-named temporary folder and deletes it at the
 * end.
 */
using DaldeDor.Units.Recorder;

namespace DaldeDor.Tests;

public class RecorderSchemaTests
{
    private readonly string savePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

    [Fact]
    public async Task Records_every_write_in_order_into_one_file_under_the_type_folder()
    {
        var recorder = new RecorderSchema { SavePath = savePath, TargetType = typeof(string) };

        recorder.Initialize();
        var file = Assert.Single(Directory.GetFiles(Path.Combine(savePath, "String")));
        for (byte i = 1; i <= 20; i++)
        {
            await recorder.RecordAsync(new[] { i });
            // The length must equal the number of one-byte writes so far, so each write has
            // reached the file once its task completes.
            Assert.Equal(i, new FileInfo(file).Length);
        }
        await recorder.DisposeAsync();

        Assert.StartsWith("String_", Path.GetFileName(file));
        Assert.Equal(Enumerable.Range(1, 20).Select(i => (byte)i), File.ReadAllBytes(file));
        Directory.Delete(savePath, true);
    }

    [Fact]
    public async Task Recording_before_initialize_or_after_dispose_fails_instead_of_hanging()
    {
        var recorder = new RecorderSchema { SavePath = savePath, TargetType = typeof(string) };

        // The five-second WaitAsync turns a hang into a TimeoutException, so the test fails
        // instead of getting stuck.
        await Assert.ThrowsAsync<InvalidOperationException>(() => recorder.RecordAsync(new byte[] { 1 }).WaitAsync(TimeSpan.FromSeconds(5)));
        recorder.Initialize();
        recorder.Dispose();
        // ThrowsAnyAsync also accepts derived exceptions such as TaskCanceledException.
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => recorder.RecordAsync(new byte[] { 1 }).WaitAsync(TimeSpan.FromSeconds(5)));
        Directory.Delete(savePath, true);
    }
}
