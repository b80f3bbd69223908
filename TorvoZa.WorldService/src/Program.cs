using TorvoZa.WorldService.Core;

namespace TorvoZa.WorldService
{
	class Program
	{
		static void Main(string[] args)
		{
			//Check if there is a World set
			byte WorldId = byte.MaxValue;

			if (args.Length == 1)
			{
				//World Argument is set in Start Parameters
				if (!byte.TryParse(args[0], out WorldId))
				{
					EngineLog.WriteConsoleLine(EngineLogLevel.Fatal, "Failed to Parse World Argument");
					return;
				}
			}

			//Init the Server
			if (!ServerMain.Initialize(WorldId))
			{
				ServerMain.InternalInstance.CloseServer();
			}

		}
	}
}
