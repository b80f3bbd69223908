/*
 * Starts the login service through ServerMain and closes the server when initialization fails.
 */
using TorvoZa.LoginService.Core;

namespace TorvoZa.LoginService
{
    class Program
    {
        static void Main(string[] args)
        {
            /* Initialize ServerMain*/
            if (!ServerMain.Initialize())
            {
                /* Finalize Server and Close*/
                ServerMain.InternalInstance.CloseServer();
            }
        }
    }
}
