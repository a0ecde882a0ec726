/*
 * Reads one named server parameter as a string through an out value.
 */
namespace PELMEDEX.ThinClient
{
    public interface IServerParameters
    {
        bool GetServerParameter(string p_Name, out string p_Value);
    }
}
