/*
 * Declares a serializer interface that has no members.
 */
namespace DaldeDor.Serializer;

public interface ISerializer
{
}
