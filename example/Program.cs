/*
 * Walks through the library from the console. It loads a message catalogue from a CSV file and
 * prints each description. Each "domain:text" message then goes through a SimulationEngineHandler,
 * an aperiodic ReplySender and a RecorderSchema, which share one printing channel and context.
 * After that it shows a Defered reply and a Periodic reply to the first message. Finally it prints
 * whether each message's domain is connected in the engine, once before and once after the channel
 * is deregistered.
 */
using System.Text;
using DaldeDor.Core.Handlers.Simulation;
using DaldeDor.Example;
using DaldeDor.Serializer.Data;
using DaldeDor.Units;
using DaldeDor.Units.Recorder;

// Usage: dotnet run --project example -- [catalogue.csv] [record folder] [domain:text ...]
var catalogue = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "messages.csv");
var folder = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "daldedor-records");
// Every argument after the second is a message. By default the messages are "1:hello" and
// "2:status", so PrefixTypeUtil gives them domains 1 and 2.
var messages = args.Length > 2 ? args[2..] : new[] { "1:hello", "2:status" };

// The descriptions are null when the file is missing, and also when the loader cannot read it, as
// its tests show.
var descriptions = File.Exists(catalogue) ? MessageDescriptionLoader.Load(new StreamReader(catalogue)) : null;
Console.WriteLine(descriptions is null ? $"Could not read the catalogue {catalogue}" : $"Catalogue {catalogue}:");
// An empty list stands in for null here, so a failed load prints only the message above.
foreach (var d in descriptions ?? new())
{
    Console.WriteLine($"  message {d.MessageId} {d.MessageName}: {d.TypeName}, every {d.Period} s, {d.MessageSize} bytes");
}

var channel = new PrintingChannel();
var context = new PrintingContext(channel);
var engine = new PrintingEngine();
var typeUtil = new PrefixTypeUtil();
var handler = new SimulationEngineHandler(typeUtil).Register(engine);
// Each message gives two items, for example "1:hello" gives "1:HELLO" and 7, so each reply writes
// two lines.
Action<string, IList<object>> upperCased = (text, items) => { items.Add(text.ToUpperInvariant()); items.Add(text.Length); };
var sender = ReplySender.Create().Add(upperCased);
var recorder = new RecorderSchema { SavePath = folder, TargetType = typeof(string) };
// Initialize has to run before RecordAsync, because recording earlier throws
// InvalidOperationException.
recorder.Initialize();

foreach (var message in messages)
{
    Console.WriteLine($"Message {message}:");
    handler.ChannelRead(context, message);
    await sender.ReplyAsync(channel, message);
    await recorder.RecordAsync(Encoding.UTF8.GetBytes(message));
}
await recorder.DisposeAsync();
// The recorder's folder is named after TargetType, here "String". Earlier runs can leave files in
// it, so the newest file by write time is taken.
var file = new DirectoryInfo(Path.Combine(folder, "String")).GetFiles().MaxBy(f => f.LastWriteTimeUtc)!;
Console.WriteLine($"Recorded {file.FullName}: {file.Length} bytes");

Console.WriteLine($"Defered reply to {messages[0]}:");
// Defered waits 500 ms and then writes the reply once.
await ReplySender.Create(ScheduleType.Defered, TimeSpan.FromMilliseconds(500)).Add(upperCased).ReplyAsync(channel, messages[0]);
Console.WriteLine($"Periodic reply to {messages[0]}:");
using (var cts = new CancellationTokenSource(TimeSpan.FromMilliseconds(700)))
{
    // Writes every 200 ms until the token cancels at 700 ms, which is about three ticks.
    await ReplySender.Create(ScheduleType.Periodic, TimeSpan.FromMilliseconds(200)).Add(upperCased).ReplyAsync(channel, messages[0], cts.Token);
}

// The engine keeps one domain per channel, and the last read overwrites it. With the default
// messages this prints domain 1 false and domain 2 true.
PrintConnected();
Console.WriteLine("Deregistering the channel:");
// The handler makes the engine forget this channel, so every domain prints false afterwards.
await handler.DeregisterAsync(context);
PrintConnected();

void PrintConnected()
{
    foreach (var message in messages)
    {
        var domain = typeUtil.GetSendSW(message);
        Console.WriteLine($"Domain {domain} of {message} connected: {engine.IsConnectedDomain(domain)}");
    }
}
