/*
 * Single-bit action codes for name text to speech: commit and preview.
 */
namespace PELMEDEX.ThinClient
{
    public class NameTextToSpeechAction
    {
        public const int eNameTextToSpeechActionCommit = 0x0002;
        public const int eNameTextToSpeechActionPreview = 0x0004;
    }
}
