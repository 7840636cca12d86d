/*
 * Describes one kind of message by its id, name, period, byte size and CLR type. The concrete
 * class is filled once through init properties.
 */
namespace DaldeDor.Serializer.Data;

public interface MessageDescription
{
    string TypeName { get; }
    int MessageId { get; }
    string MessageName { get; }
    float Period { get; }
    Type MessageType { get; }
    int MessageSize { get; }
}
public class MessgeDescription: MessageDescription
{
    /// <summary>
    /// Derived from MessageType, so this gives the short type name, not the CSV text the type was
    /// loaded from.
    /// </summary>
    public string TypeName => MessageType?.Name!;
    public int MessageId { get; init; }
    public string MessageName { get; init; } = default!;
    public float Period { get; init; }

    public Type MessageType { get; init; } = default!;
    public int MessageSize { get; init; }
}
