using System.Buffers;

namespace DaldeDor.Units.Recorder;

/// <summary>
/// The runtime binary recording schema.
/// </summary>
public class RecorderSchema : IDisposable, IAsyncDisposable
{
    /// <summary>
    /// Initialization of the recorder file path.
    /// </summary>
    public string SavePath { get; init; } = ".";
    /// <summary>
    /// The bin file name formatter to generate path.
    /// </summary>
    public Func<string, Type, string> PathFormatter { get; init; } =
        (path, type) => Path.Combine(path, $"{type?.Name}", $"{type?.Name}_{DateTime.Now:yyyy_MM_dd_HH_mm_ss}.bin");
    /// <summary>
    /// The target type of recording.
    /// </summary>
    public Type TargetType { get; init; } = null!;
    /// <summary>
    /// Define whether the recording start.
    /// </summary>
    public bool IsRecording { get; set; }

    private FileStream? stream;
    private CancellationTokenSource? cts;

    /// <summary>
    /// Initialized recorder environment.
    /// </summary>
    public void Initialize()
    {
        // SavePath is created first. The formatter's own subfolder is created below.
        if (!Directory.Exists(SavePath))
        {
            Directory.CreateDirectory(SavePath);
        }
        
        cts = new();
        // With the default formatter and string, this gives
        // SavePath/String/String_yyyy_MM_dd_HH_mm_ss.bin. The name only changes once per second.
        var file = Path.GetFullPath(PathFormatter(SavePath, TargetType));
        var folder = Path.GetDirectoryName(file);
        if (!Directory.Exists(folder))
        {
            Directory.CreateDirectory(folder!);
        }
        // CreateNew throws if the file exists, for example after a second Initialize for the same
        // type within one second. FileShare.Read lets others read the file while it is being
        // recorded.
        stream = new(file, FileMode.CreateNew, FileAccess.Write, FileShare.Read, 4096, true);
    }

    /// <summary>
    /// Asynchronously writes the data and flushes it to disk.
    /// </summary>
    public Task RecordAsync(ReadOnlyMemory<byte> binary)
    {
        // Continuations run asynchronously, so awaiting callers do not run inline on the thread
        // that completes the write.
        TaskCompletionSource tcs = new(TaskCreationOptions.RunContinuationsAsynchronously);
        // After Dispose this token is cancelled, so later records end cancelled.
        var token = cts?.Token ?? CancellationToken.None;
        try
        {
            (stream ?? throw new InvalidOperationException("The recorder is not initialized."))
                .WriteAsync(binary, token)
                .AsTask()
                .ContinueWith(v => v.IsCompletedSuccessfully ? stream.FlushAsync(token) : v, token)
                .Unwrap()
                .ContinueWith(v => v.IsCompletedSuccessfully ? tcs.TrySetResult() : v.IsCanceled ? tcs.TrySetCanceled(token) : tcs.TrySetException(v.Exception!.InnerExceptions));
        }
        catch (OperationCanceledException)
        {
            tcs.TrySetCanceled(token);
        }
        catch (IOException ex)
        {
            tcs.TrySetException(ex);
        }
        catch (Exception ex)
        {
            tcs.TrySetException(ex);
        }

        return tcs.Task;
    }

    public void Dispose()
    {
        cts?.Cancel();
        stream?.Dispose();
    }

    public async ValueTask DisposeAsync()
    {
        if (stream != null)
        {
            await stream.DisposeAsync();
        }
    }
}
