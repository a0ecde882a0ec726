/*
 * Takes a list of file strings and returns a string array.
 */
using System.Collections.Generic;
namespace PELMEDEX.ThinClient.AddIn
{
    public interface IAddinValidator
    {
        string[] Validate(IList<string> files);
    }
}
