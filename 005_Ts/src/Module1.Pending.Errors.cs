// Members still to be written (skeleton).
using System;
using System.Collections.Generic;

namespace Ts
{
    public partial class CErrMsgCli
    {
        public unsafe CErrMsgCli(std.StdString* msg, std.StdString* programName, CErrMsg.ErrType type) => throw new NotImplementedException("CErrMsgCli");
    }
}

