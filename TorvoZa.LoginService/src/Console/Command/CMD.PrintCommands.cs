/*
 * Console commands that print the handlers registered for the internal link or the game link, in
 * either direction, and the worker pool's object count, thread count and tick rate. The link name
 * is matched case-insensitively. An unknown name prints nothing but still returns true, while a
 * missing or extra argument logs usage and returns false.
 */


using TorvoZa.Networking.HandlerStores;

using TorvoZa.Utils.ServerConsole;

using TorvoZa.Game.Console.Console.Commands;



using System;



namespace TorvoZa.LoginService.Console.Command

{

    [ConsoleCommandCategory("Print")]

    public sealed class CMD_PRINT

    {

        [ConsoleCommand("SMSG")]

        public static bool PRINT_SMSG(string[] Params)

        {

            // Takes exactly one argument, so "SMSG Game" passes, while "SMSG" or "SMSG Game x"
            // fails.
            if (Params.Length != 1)

            {

                CommandLog.Write(CommandLogLevel.Warn, "Use SMSG <Internal> or SMSG <Game>");

                return false;

            }

            switch (Params[0].ToUpper())

            {

                case "INTERNAL":

                    InternalHandlerStore.PRINT_SMSG();

                    break;

                case "GAME":

                    FiestaHandlerStore.PRINT_SMSG();

                    break;

            }

            return true;

        }



        [ConsoleCommand("CMSG")]

        public static bool PRINT_CMSG(string[] Params)

        {

            if (Params.Length != 1)

            {

                CommandLog.Write(CommandLogLevel.Warn, "Use CMSG <Internal> or SMSG <Game>");

                return false;

            }

            // Same argument rules as SMSG, selecting the CMSG lists.
            switch (Params[0].ToUpper())

            {

                case "INTERNAL":

                    InternalHandlerStore.PRINT_CMSG();

                    break;

                case "GAME":

                    FiestaHandlerStore.PRINT_CMSG();

                    break;

            }

            return true;

        }

        [ConsoleCommand("Threadpool")]

        public static bool PRINT_THREADPOOL(string[] Params)

        {

            // Takes no arguments, and any that are given are ignored.
            CommandLog.Write(CommandLogLevel.Warn, string.Format("ThreadPool:: Objects : {0}  Threads : {1}  Ticks : {2}", ThreadPool.ObjectCount, ThreadPool.ThreadCount, ThreadPool.TicksPerSecond));

            return true;

        }

    }

}
