using System.Windows.Forms;

namespace Ts
{
    /// <summary>
    /// Shows a native error message to the user: the message in an OK box titled with the program name.
    /// </summary>
    public partial class CErrMsgCli
    {
        public unsafe CErrMsgCli(std.StdString* msg, std.StdString* programName, CErrMsg.ErrType type)
        {
            MessageBox.Show(StdWideString.ToManaged(msg), StdWideString.ToManaged(programName), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
