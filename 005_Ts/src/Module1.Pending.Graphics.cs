// Functions still to be written (skeleton); each one moves to its own file once it does its work.
using System;

internal unsafe partial class Module1
{
    internal static bool ReadDocument(GrJson.Reader* p0, char* p1, char* p2, GrJson.Value* p3, bool p4) => throw new NotImplementedException("ReadDocument");
}
