/*
 * Reads message descriptions from CSV text with CsvHelper, producing one per data row after the
 * header row. Any failure, such as a missing column or a value that will not parse, is logged and
 * returns null rather than a partial list.
 */
using DaldeDor.Common.Logging;

using System.Globalization;

namespace DaldeDor.Serializer.Data;

public static class MessageDescriptionLoader
{
    private static IInternalLogger logger = InternalLoggerFactory.GetInstance(nameof(MessageDescriptionLoader), false);

    public static List<MessgeDescription>? Load(StreamReader reader, CultureInfo? cultureInfo = null)
    {
        try
        {
            if (cultureInfo == null) cultureInfo = CultureInfo.InvariantCulture;
            // Passing false as leaveOpen means the caller's reader is disposed together with the
            // CSV reader.
            using (var csv = new CsvHelper.CsvReader(reader, cultureInfo, false))
            {
                List<MessgeDescription> descriptions = new List<MessgeDescription>();

                // Read followed by ReadHeader makes the first row the header, so fields can be
                // fetched by column name.
                csv.Read();
                csv.ReadHeader();
                while (csv.Read())
                {
                    // A TypeName that Type.GetType cannot resolve becomes typeof(object), and a
                    // null MessageName becomes an empty string. Size comes from the "Size" column.
                    var description = new MessgeDescription()
                    {
                        MessageType = Type.GetType(csv.GetField<string>("TypeName")) ?? typeof(object),
                        MessageId = csv.GetField<int>("MessageId"),
                        MessageName = csv.GetField<string>("MessageName") ?? "",
                        Period = csv.GetField<float>("Period"),
                        MessageSize = csv.GetField<int>("Size"),
                    };
                    descriptions.Add(description);
                }
                return descriptions;
            }
        }
        catch (Exception e)
        {
            logger.Error("", e);
            return null;
        }
    }
}
