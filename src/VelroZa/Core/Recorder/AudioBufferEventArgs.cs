/*
 * Carries one audio byte buffer, assigned once through the constructor.
 */
namespace VelroZa.Core.Recorder
{
    public class AudioBufferEventArgs
    {
        public byte[] Data { get; private set; }

        public AudioBufferEventArgs(byte[] data)
        {
            this.Data = data;
        }
    }
}
