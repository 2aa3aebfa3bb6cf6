// The reverse path-follow director's constructor (CreatePathFollowReverse builds one in a 32-byte block).

internal unsafe partial class Module1
{
    /// <summary>
    /// CDirectorPathFollowReverse's constructor: a director base of eight words, all clear but the director's id at
    /// 16, which takes the command manager's current command number (at 24); DisposeDirectorBase hands that number
    /// back to the manager when the director goes.
    /// </summary>
    internal static CDirectorPathFollowReverse* ConstructDirectorPathFollowReverse(CDirectorPathFollowReverse* p0)
    {
        int* words = (int*)p0;
        for (int i = 0; i < 8; i++)
        {
            words[i] = 0;
        }
        words[4] = *(int*)((byte*)GetCommandManager() + 24);
        return p0;
    }
}
