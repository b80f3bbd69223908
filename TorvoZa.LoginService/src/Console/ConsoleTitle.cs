/*
 * Formats the console title from connected and configured world counts, and the title changes only
 * when Update is called.
 */
using TorvoZa.LoginService.Data.World;

using TorvoZa.LoginService.Game.World;

using TorvoZa.Utils.ServerConsole;



namespace TorvoZa.LoginService.Console

{

    public class ConsoleTitle : ConsoleTitleBase

    {

        private int WorldCount

        {

            get => WorldServerManager.CountOfWorlds();



        }



        private int MaxWorldCount

        {

            // Yields zero while no world data is loaded, so the title reads e.g. [0/0].
            get => WorldDataProvider.WorldDataById == null ? 0 : WorldDataProvider.WorldDataById.Count;

        }



        private static string Worldstring = "TorvoZa LoginService Worlds [{0}/{1}]";



        public void Update() => Title = string.Format(Worldstring, WorldCount, MaxWorldCount);

    }

}
