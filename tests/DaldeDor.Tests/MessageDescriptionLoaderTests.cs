/*
 * Tests that MessageDescriptionLoader.Load reads a CSV with a header row into one description per
 * row. It also checks that Load returns null when a field cannot be parsed or a column is missing.
 */
using System.Text;
using DaldeDor.Serializer.Data;

namespace DaldeDor.Tests;

public class MessageDescriptionLoaderTests
{
    private static List<MessgeDescription> Load(string csv)
    {
        // Encodes the text as UTF-8 so the loader reads it like a file.
        return MessageDescriptionLoader.Load(new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(csv))));
    }

    [Fact]
    public void Load_reads_every_row_and_field()
    {
        // TypeName keeps only the short name, so "System.Int32" becomes "Int32". The unknown
        // "No.Such.Type" is expected to become typeof(object), named "Object".
        var descriptions = Load("TypeName,MessageId,MessageName,Period,Size\nSystem.Int32,1,Heartbeat,0.5,4\nNo.Such.Type,2,Status,1.5,16\n");

        Assert.Collection(descriptions,
            d => Assert.Equal((typeof(int), "Int32", 1, "Heartbeat", 0.5f, 4), (d.MessageType, d.TypeName, d.MessageId, d.MessageName, d.Period, d.MessageSize)),
            d => Assert.Equal((typeof(object), "Object", 2, "Status", 1.5f, 16), (d.MessageType, d.TypeName, d.MessageId, d.MessageName, d.Period, d.MessageSize)));
    }

    /// <summary>
    /// The first case has a MessageId that is not a number. The second case lacks the Size column.
    /// </summary>
    [Theory]
    [InlineData("TypeName,MessageId,MessageName,Period,Size\nSystem.Int32,one,Heartbeat,0.5,4\n")]
    [InlineData("TypeName,MessageId,MessageName,Period\nSystem.Int32,1,Heartbeat,0.5\n")]
    public void Load_gives_null_for_input_it_cannot_read(string csv)
    {
        Assert.Null(Load(csv));
    }
}
