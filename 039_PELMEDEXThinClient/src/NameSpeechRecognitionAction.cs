/*
 * Single-bit action codes for name speech recognition: commit and test.
 */
namespace PELMEDEX.ThinClient
{
    public class NameSpeechRecognitionAction
    {
        public const int eNameSpeechRecognitionActionCommit = 0x0002;
        public const int eNameSpeechRecognitionActionTest = 0x0004;
    }
}
