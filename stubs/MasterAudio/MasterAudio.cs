// Stand-in for Master Audio (DarkTonic.MasterAudio): src/ only imports the namespace; nothing plays.

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio { }
}
