// Functions still to be written (skeleton); each one moves to its own file once it does its work.
using System;

internal unsafe partial class Module1
{
    internal static CDirectorPathFollowReverse* wyv(CDirectorPathFollowReverse* p0) => throw new NotImplementedException("wyv");
}
