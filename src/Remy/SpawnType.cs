namespace Remy
{
    public enum SpawnType
    {
        eNone = 0
    }
}
