using DaldeDor.Units.Recorder;

namespace DaldeDor.Tests;

public class RecorderSchemaTests
{
    [Fact]
    public async Task Records_every_write_in_order_into_one_file_under_the_type_folder()
    {
        var savePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        var recorder = new RecorderSchema { SavePath = savePath, TargetType = typeof(string) };

        recorder.Initialize();
        await recorder.RecordAsync(new byte[] { 1, 2 });
        await recorder.RecordAsync(new byte[] { 3 });
        await recorder.DisposeAsync();

        var file = Assert.Single(Directory.GetFiles(Path.Combine(savePath, "String")));
        Assert.StartsWith("String_", Path.GetFileName(file));
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(file));
        Directory.Delete(savePath, true);
    }
}
