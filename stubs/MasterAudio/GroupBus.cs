// Stand-in for DarkTonic MasterAudio's GroupBus: a plain stand-in, a named bus that keeps its volume.
namespace DarkTonic.MasterAudio
{
    public class GroupBus
    {
        public string busName;
        public float volume = 1f;
    }
}
