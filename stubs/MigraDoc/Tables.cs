// Stand-in for MigraDoc (not served): the table type the report view models name (by a using alias only).
namespace MigraDoc.DocumentObjectModel.Tables
{
    public class Table
    {
    }
}
