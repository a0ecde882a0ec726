// Stand-in for the vendor client SDK (PELMEDEX.IceLib): PhoneNumber.
namespace PELMEDEX.IceLib.Interactions
{
    /// <summary>A number as the server's dial plan reads it.</summary>
    public class PhoneNumber
    {
        public PhoneNumber(string input, string displayText) { Input = input; DisplayText = displayText; }
        public string Input { get; private set; }
        public string DisplayText { get; private set; }
    }
}
