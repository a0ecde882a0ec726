// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the direction of a stored-procedure parameter.
namespace PELMEDEX.IceLib.Data.TransactionBuilder
{
    public enum ParameterType
    {
        Input,
        Output,
        InputOutput,
        // the spellings part 046 names
        Value, Parameter, ReturnValue, InputParameter, In, Return, OutputDefinition, Result, OutputParameter, Out,
        OUTPUT, INPUT, Results, AsInputReadWriteValue
    }
}
