// Stands in for System.Data.OleDb.OleDbParameter, whose constructors throw NotImplementedException under Mono.
// Not built into JetOleDb.dll: PrintServerDAL compiles this file, so the DAL's `new OleDbParameter` gets it (CS0436).
namespace System.Data.OleDb
{
    public class OleDbParameter
    {
        public OleDbParameter(string name, OleDbType dataType)
        {
            ParameterName = name;
        }

        public OleDbParameter(string name, OleDbType dataType, int size)
            : this(name, dataType)
        {
        }

        public string ParameterName { get; set; }

        public object Value { get; set; }
    }
}
