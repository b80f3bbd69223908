/*
 * Console commands that schedule a delayed server shutdown or cancel one already scheduled. Cancel
 * only acts while a close is pending. Close waits ten seconds unless its first argument parses as
 * a whole number.
 */
using TorvoZa.LoginService.Core;

using TorvoZa.Game.Console.Console.Commands;

using TorvoZa.Utils.ServerConsole;



using System;

using System.Linq;







namespace TorvoZa.LoginService.Console.Command

{

    [ConsoleCommandCategory("Server")]

    public sealed class CMD_SERVER

    {

        [ConsoleCommand("test")]

        public static bool Test(string[] Params)

        {

            return true;

        }



        [ConsoleCommand("Cancel")]

        public static bool Close_Cancel(string[] Params)

        {

            string reason = null;

            if (Params.Length != 0)

            {

                reason = string.Join(" ", Params.ToArray());

            }

            if (!ServerMain.InternalInstance.IsServerClosing)

            {

                // Only warns when no shutdown is pending, and changes no state.
                EngineLog.Write(Utils.ServerConsole.EngineLogLevel.Warn, "Need Frist Initialzed Close befor can Cancel..");

            }

            else

            {

                ServerMain.InternalInstance.CancelServerClose();

            }

            return true;

        }





        [ConsoleCommand("Close")]

        public static bool CMD_SHUTOWN(string[] Params)

        {

            string reason = "Shutdown by Console";

            int sec = 10;

            if (Params.Length != 0)

            {

                // With "Close 30 maintenance now", sec is 30 and the remaining words form the
                // reason; if the first word is not a number, the other words are ignored.
                if (Int32.TryParse(Params[0], out sec))

                {

                    if (Params.Length > 1)

                    {

                        reason = StringExtensions.ToString(Params.Skip(1).ToArray());

                    }

                }
                else
                {
                    // Restores the default because a failed TryParse sets sec to zero.
                    sec = 10;
                }

            }

            ServerMain.InternalInstance.BeginServerClose(TimeSpan.FromSeconds(sec));

            return true;

        }

    }

}
